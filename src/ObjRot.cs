/*
 * Turns its object about its Y axis while the left mouse button is held. At start, it rebinds a
 * clothing mesh to the body mesh's bones so both deform with one skeleton.
 */
using UnityEngine;

public class ObjRot : MonoBehaviour
{


    float x, y, z;
    public float speed = 100.0f;
	public SkinnedMeshRenderer bodySkin; //body      for bones
	public GameObject targetMesh;        
	void Start()
    {
		if (bodySkin) {
			SkinnedMeshRenderer clothSkin = targetMesh.GetComponentInChildren<SkinnedMeshRenderer> ();
			SkinBone (clothSkin);
		}
    }

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            // Mouse delta is scaled by frame time and negated: Mouse X 2, deltaTime 0.02 and speed
            // 100 give -4 degrees this frame.
            y = Input.GetAxis("Mouse X") * Time.deltaTime * -speed;

        }
        else
        {
            x = y = 0;
        }
        this.transform.Rotate(new Vector3(0f, y, 0f));

    }
	void SkinBone(SkinnedMeshRenderer clothSkin) {
		Transform[] boneChild = new Transform[clothSkin.bones.Length];  
		for (int i = 0; i < clothSkin.bones.Length; i++) {
			for (int j = 0; j < bodySkin.bones.Length; j++) {
				// Matches by bone name, and a cloth bone with no namesake in the body stays null
				// in the new array.
				if (clothSkin.bones [i].name == bodySkin.bones [j].name) {
					boneChild [i] = bodySkin.bones [j];
					break;
				}
			}
		}
		clothSkin.bones = boneChild;
		clothSkin.rootBone = bodySkin.rootBone;
	}

}
