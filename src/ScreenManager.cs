using UnityEngine;
using System.Collections.Generic;
using AlnoTroUI;

/// <summary>
/// Holds at most one running screen, which LoadScreen and CloseScreenManger destroy before going
/// on. Screens are instantiated from the prefabs in screens, by name; defaultScreen loads on start.
/// </summary>
public class ScreenManager : MonoBehaviour, IScreenMangerHandler {


	[SerializeField]
	string defaultScreen;

	[SerializeField]
	 List<GameObject> screens;

	GUIScreen currentRunningScreen = null;
	GameObject currentScreenObject;
	public GUIItemsManager mcurGUIItemsManager;

	void Start ()
	{
		LoadScreen (defaultScreen);
	}

	public GUIScreen CurrentRunningScreen ()
	{
		return currentRunningScreen;
	}

	public void LoadScreen (string screenName)
	{
		if (currentScreenObject != null) {
			Destroy (currentScreenObject);
		}

		currentScreenObject = Instantiate (screens.Find (screen => screen.name == screenName)) as GameObject;
		currentRunningScreen = currentScreenObject.GetComponentInChildren<GUIScreen> ();
		mcurGUIItemsManager = currentScreenObject.GetComponentInChildren<GUIItemsManager> ();
		if (mcurGUIItemsManager != null) {
			mcurGUIItemsManager._screenManager = this;
		}
	}

	public void CloseScreenManger()
	{
		if (currentScreenObject != null) {
			Destroy (currentScreenObject);
		}


		Destroy (this.gameObject);
	}
}
