namespace AlnoTroUI
{
	using UnityEngine;
	using System.Collections.Generic;
	using UnityEngine.SceneManagement;
	using UnityEngine.UI;

	/// <summary>
	/// Gui screen.
	/// </summary>
	public class GUIScreen : MonoBehaviour, IGUIScreen
	{
		/// <summary>
		/// The button click call back.
		/// Listeners of button Click callbacks will listen to thios delegate.
		/// </summary>
		public ButtonClickedCallBack  buttonClickCallBack;

		/// <summary>
		/// The buttons ptr. List of all buttons on a screen.
		/// </summary>
		private List<Button> buttonsPtr;

		public delegate void ButtonClickedCallBack(Button buttonObject);

		/// <summary>
		/// A screen will initialize itself when will get call from screen Mangger. Initializes self.
		/// </summary>
		public void Init()
		{
			// Init must run before DisableAllButtons or either DisableButton overload, because
			// they iterate the list built here.
			buttonsPtr = new List<Button> ();
			// GetComponentsInChildren also returns a Button on this object itself, and with true it
			// takes inactive children too, so a button that is hidden when Init runs and shown later
			// still gets its listener.
			foreach (Button button in transform.GetComponentsInChildren<Button>(true))
			{
				buttonsPtr.Add (button);
			}

			for (int index = 0; index < buttonsPtr.Count; index++) {
				// Each lambda captures its own copy of the index. If it captured index directly,
				// every listener would read the final loop value.
				int newIndex = index;

				buttonsPtr [index].onClick.AddListener (() => {
					OnButtonClicked(buttonsPtr[newIndex]);
				});
			}

		}

		/// <summary>
		/// A function that will called w hen a button on screen get clicked.
		/// Always called when a button on screen get clicked.
		/// </summary>
		/// <param name="buttonClicked">Button clicked.</param>
		public virtual void OnButtonClicked (Button buttonClicked)
		{
			Debug.Log ("Base : Button Clicked is " + buttonClicked.name);
			if (buttonClickCallBack != null) { 
				buttonClickCallBack (buttonClicked);
			}
		}

		/// <summary>
		/// Will call when a screen entry animation get completed.
		/// </summary>
		public virtual void OnEntryAnimationFinished ()
		{
		}

		/// <summary>
		/// Will call when a screen leave animation get completed.
		/// </summary>
		public virtual void OnExitAnimationFinished ()
		{
		}


		public void DisableAllButtons (bool isDisable)
		{
			foreach (Button button in buttonsPtr) {
				button.interactable = !isDisable;
			}
		}

		public void DisableButton (Button buttonToDisable, bool isDisable)
		{
			foreach (Button button in buttonsPtr) {

				// Buttons are matched by name, so when names repeat only the first match in the
				// list changes.
				if (button.name == buttonToDisable.name) {
					button.interactable = !isDisable;
					break;
				}
			}
		}


		protected void DisableButton (string buttonNameToDisable, bool isDisable)
		{
			foreach (Button button in buttonsPtr) {

				if (button.name == buttonNameToDisable) {
					button.interactable = !isDisable;
					break;
				}
			}
		}
	}
}
