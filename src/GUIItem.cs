using UnityEngine;

/// <summary>
/// A legacy GUI element drawn by its GUITexture. A press inside that texture tells the nearest
/// GUIItemsManager above it; a disabled component takes no taps.
/// </summary>
public class GUIItem : MonoBehaviour {

	void Update () {
		if (Input.GetMouseButtonDown (0) && guiTexture != null && guiTexture.HitTest (Input.mousePosition)) {
			OnTapped ();
		}
	}

	protected virtual void OnTapped ()
	{
		NotifyManager ();
	}

	protected void NotifyManager ()
	{
		GUIItemsManager manager = GetComponentInParent<GUIItemsManager> ();
		if (manager != null) {
			manager.OnSelectedEvent (this);
		}
	}
}
