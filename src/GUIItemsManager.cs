using UnityEngine;
using System.Collections;

/// <summary>
/// Holds a screen's GUI items and hears which one is pressed. Init plays the entry; once it is over
/// the state is Settled and OnEntryAnimationCompleted runs.
/// </summary>
public class GUIItemsManager : MonoBehaviour {

	public ScreenManager _screenManager;

	protected eGUI_ITEMS_MANAGER_STATE meState;

	protected void Init ()
	{
		meState = eGUI_ITEMS_MANAGER_STATE.Enter;
		StartCoroutine (PlayEntry ());
	}

	IEnumerator PlayEntry ()
	{
		yield return null;
		meState = eGUI_ITEMS_MANAGER_STATE.Settled;
		OnEntryAnimationCompleted ();
	}

	public virtual void OnSelectedEvent (GUIItem item)
	{
	}

	public virtual void OnEntryAnimationCompleted ()
	{
	}
}
