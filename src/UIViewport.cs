using UnityEngine;

/// <summary>
/// Viewport camera makes it possible to display a UI in the world. Parent this script to an object with a UI, then parent that UI to another object as a regular camera. Move the viewport object around to see the UI.
/// IMPORTANT: you should set an UICamera up as a child of the camera that's using this script and parent your UI to that UICamera, not to this script.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour {
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start () {
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}
	void LateUpdate () {
		// If either marker is null, the camera keeps whatever enabled state it had.
		if (topLeft != null && bottomRight != null)
		{
			if(topLeft.gameObject.activeInHierarchy){
				Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
				
				// Screen y grows upward, so br.y is the bottom edge. On a 1000x500 screen, tl
				// (100,400) and br (300,100) give rect (0.1, 0.2, 0.2, 0.6).
				Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
					(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
				
				// Tying the ortho size to the rect height keeps pixels per world unit at
				// Screen.height / (2 * fullSize), however tall the area gets.
				float size = fullSize * rect.height;
				
				if (rect != mCam.rect) mCam.rect = rect;
				if (mCam.orthographicSize != size) mCam.orthographicSize = size;

				mCam.enabled = true;
			}else{
				mCam.enabled = false;
			}
		}
	}
}
