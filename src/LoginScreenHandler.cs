/*
 * Login screen built on GUIScreen. Clicks are forwarded by button name to a LoginScreenGUIHandler,
 * and two logos are drawn on top of the UI. Start calls the base Init, which is what connects the
 * buttons to OnButtonClicked.
 */
using UnityEngine;
using AlnoTroUI;
using DranoLia;
using UnityEngine.UI;
using DranoLia.GUI;
public class LoginScreenHandler : AlnoTroUI.GUIScreen {

	public InputField UserIdField;
	public InputField PasswordField;
	public LoginScreenGUIHandler loginMain;


	private void Start()
	{
		Init ();
	}
	/// <summary>
	/// Overrides the base handler, so buttonClickCallBack is not raised for this screen. A name
	/// matching none of the three is ignored.
	/// </summary>
	public override void OnButtonClicked (UnityEngine.UI.Button buttonClicked)
	{
		Debug.Log ("Button Clicked = " + buttonClicked.name);
		if (buttonClicked.name == "Submit_Button") {
			loginMain.DoLogin (UserIdField.text, PasswordField.text);
		}
		if (buttonClicked.name == "Signup_Button") {
			loginMain.DoSignUp ();
		}

		if (buttonClicked.name == "Back_Button") {
			loginMain.GoBack ();
		}
	}

	public void OnDataFieldsEntered (InputField ip)
	{
		Debug.Log ("On focus lost" + ip.text);
	}

	// OnGUI is called for rendering and handling GUI events.
	private void OnGUI()
	{
		// Runs on every GUI event. Each logo is drawn only while its static texture is set, in the
		// static rect from EventDiscriptionScreenHandler.
		if (EventDiscriptionScreenHandler.logo1 != null) {
			GUI.DrawTexture (EventDiscriptionScreenHandler.textureRect1, EventDiscriptionScreenHandler.logo1, ScaleMode.StretchToFill);
		} 

		if (EventDiscriptionScreenHandler.logo2 != null) {
			GUI.DrawTexture (EventDiscriptionScreenHandler.textureRect2, EventDiscriptionScreenHandler.logo2, ScaleMode.StretchToFill);
		} 
	}
}
