using UnityEngine;

/// <summary>
/// Example script showing how to attach one object to -any- point on another object.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;
	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Call this function to actually attach the specified model to this Transform component.
	/// </summary>

	public GameObject Attach(GameObject prefab)
	{
		// A change in prefab -- we destroy the current object
		if (mPrefab != prefab)
		{
			// Passing the same prefab again returns the existing child without recreating it.
			mPrefab = prefab;

			// The old child is removed before a new one is created, so at most one is attached.
			if (mChild != null)
			{
				Destroy(mChild);
			}

			// Create the replacement child object
			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = (GameObject)Instantiate(mPrefab, t.position, t.rotation);
				Transform ct = mChild.transform;
				ct.parent = t;
				// Resetting the local transform places the child exactly at this point, whatever
				// its prefab transform was.
				ct.localPosition = Vector3.zero;
				ct.localRotation = Quaternion.identity;
				ct.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
