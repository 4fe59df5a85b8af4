using UnityEngine;

/// <summary>
/// Moves an augmentation between its place on the target (3D) and a fixed place in front of the
/// camera (2D), where it stays shown while the target is lost.
/// </summary>
public class AnimationsManager : MonoBehaviour {

	public Transform screenPlace;

	GameObject objectIn2D;
	Transform placeOnTarget;
	Vector3 localPositionOnTarget;
	Vector3 localScaleOnTarget;

	public void PlayAnimationTo3D (GameObject target)
	{
		if (target == null) {
			return;
		}
		if (target == objectIn2D) {
			target.transform.SetParent (placeOnTarget, false);
			target.transform.localPosition = localPositionOnTarget;
			target.transform.localScale = localScaleOnTarget;
			objectIn2D = null;
		}
		Show (target);
		foreach (Collider c in target.GetComponentsInChildren<Collider> ()) {
			c.enabled = true;
		}
	}

	public void PlayAnimationTo2D (GameObject target)
	{
		if (target == null || target == objectIn2D) {
			return;
		}
		objectIn2D = target;
		placeOnTarget = target.transform.parent;
		localPositionOnTarget = target.transform.localPosition;
		localScaleOnTarget = target.transform.localScale;
		target.transform.SetParent (screenPlace, false);
		target.transform.localPosition = Vector3.zero;
		Show (target);
	}

	static void Show (GameObject target)
	{
		target.SetActive (true);
		foreach (Renderer r in target.GetComponentsInChildren<Renderer> ()) {
			r.enabled = true;
		}
	}
}
