using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A list of GUI items that a vertical drag scrolls, within _Pages pages of half a screen each.
/// </summary>
public class ScrollAndPaging : GUIItemsManager {

	protected int _Pages;
	public GameObject cameraObject;

	List<Transform> items;
	List<Vector3> homePositions;
	float scrolled;

	protected void InitScroll ()
	{
		items = new List<Transform> ();
		homePositions = new List<Vector3> ();
		for (int i = 0; i < transform.childCount; i++) {
			items.Add (transform.GetChild (i));
			homePositions.Add (transform.GetChild (i).position);
		}
		scrolled = 0;
	}

	void Update ()
	{
		if (items == null || Input.touchCount == 0) {
			return;
		}
		float maxScroll = Mathf.Max (0, _Pages - 1) * 0.5f;
		scrolled = Mathf.Clamp (scrolled + Input.GetTouch (0).deltaPosition.y / Screen.height, 0, maxScroll);
		for (int i = 0; i < items.Count; i++) {
			items [i].position = homePositions [i] + Vector3.up * scrolled;
		}
	}
}
