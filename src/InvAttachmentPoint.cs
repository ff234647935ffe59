using UnityEngine;

/// <summary>
/// Attachment point for the Item Inventory demo. Attaching a prefab to the start of the game will
/// cause it to become cloned and parented to this transform, matching its position, rotation, and scale.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	/// <summary>
	/// The slot that this attachment corresponds to.
	/// </summary>

	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	public GameObject Attach (GameObject prefab)
	{
		// Passing the current prefab returns the existing clone; passing null removes the child
		// and returns null.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			if (mChild != null)
			{
				Destroy(mChild);
			}

			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = (GameObject)Instantiate(mPrefab, t.position, t.rotation);
				Transform c = mChild.transform;
				// Local values are reset after parenting so the clone sits exactly on this point
				// at unit scale.
				c.parent = t;
				c.localPosition = Vector3.zero;
				c.localRotation = Quaternion.identity;
				c.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
