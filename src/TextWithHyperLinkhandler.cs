/*
 * Panel in the AR screen showing a header, a text and a link set by Init, which must run before a
 * click. Click_Button opens the link. OnCloseMedia notifies CloseCallBack and then the AR screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DranoLia.GUI;

public class TextWithHyperLinkhandler : MonoBehaviour {

	public Action CloseCallBack;

	public Text textToDisplay;

	public Text headerText;

	string url;


	void Start()
	{
		// Hides the AR screen's own close button while this panel is shown.
		AppArSCreenHandler appAugmentedScreen = ApplicationManager.Instance.GetCurrentScreenManager ().mcurGUIItemsManager as AppArSCreenHandler;

		appAugmentedScreen.closeButton.SetActive (false);
	}
	public void Init(string text, string url, string header)
	{
		headerText.text = header;
		textToDisplay.text = text;
		this.url = url;
	}

	public void OnButtonClicked (Button buttonClicked)
	{
		if (buttonClicked.name == "Click_Button") {
			if (url.Contains ("http://") || url.Contains ("https://")) {
				Application.OpenURL (url);
			} else {
				Application.OpenURL("http://" + url);
			}
		}
	}


	public void OnCloseMedia()
	{
		if (CloseCallBack != null) {
			CloseCallBack ();
		}
		AppArSCreenHandler appAugmentedScreen = ApplicationManager.Instance.GetCurrentScreenManager ().mcurGUIItemsManager as AppArSCreenHandler;

		if (appAugmentedScreen != null) {
			appAugmentedScreen.CloseTextMediaObjects ();
		} else {
			Debug.Log ("Error");
		}
	}

}
