using UnityEngine;
using System.Collections.Generic;
using AlnoTroUI;

/// <summary>
/// Holds at most one running screen, which LoadScreen and CloseScreenManger destroy before going
/// on.
/// </summary>
public class ScreenMangerHandler : MonoBehaviour, IScreenMangerHandler {


	[SerializeField]
	string defaultScreen;

	[SerializeField]
	 List<GameObject> screens;

	GUIScreen currentRunningScreen = null;

	public GUIScreen CurrentRunningScreen ()
	{
		return currentRunningScreen;
	}

	public void LoadScreen (string screenName)
	{
		if (currentRunningScreen != null) {
			Destroy (currentRunningScreen);
		}



	}

	public void CloseScreenManger()
	{
		if (currentRunningScreen != null) {
			Destroy (currentRunningScreen);
		}


		Destroy (this.gameObject);
	}
}
