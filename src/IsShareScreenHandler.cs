/*
 * Same popup flow as the recommend handler: Submit_Button validates the mobile number against the
 * field's characterLimit. A passing number is sent in one request built by GetSubmitURL, and the
 * reply closes the popup through CloseCallBack. Close_Button closes it at once. Here the request
 * carries notificationtype 1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using AlnoTro;

public class IsShareScreenHandler : MonoBehaviour {
	public Action CloseCallBack;


	public InputField mobileField;

	public Text errorText;

	bool isValidationSuccess;

	string mobileNo;
	/// <summary>
	/// Set before the request is sent and never reset, so any Submit clicks after the first send
	/// nothing.
	/// </summary>
	bool IsSubmited = false;


	public void OnButtonClicked (Button buttonClicked)
	{
		if (buttonClicked.name == "Submit_Button") {
			mobileNo = mobileField.text;
			if (string.IsNullOrEmpty (mobileNo)) {
				errorText.text = "Enter Mobile num";
			} else {

				isValidationSuccess = ValidationCheck (mobileNo);
				if (isValidationSuccess && !IsSubmited) {
					IsSubmited = true;
					Debug.Log ("Success");
					WebResponsePopupInfo webReponseObject = WebResponsePopupInfo.GetDefault (); 
					webReponseObject.IsRequestSuccesPopup = true;
					WebResponseHandler.Instance.MakeWebRequest (GetSubmitURL (mobileField.text),
						delegate(WWW www)
						{
							Close ();
						}, webReponseObject);

				} else {

					Debug.Log ("Failure");
				}
			}

		} else if (buttonClicked.name == "Close_Button") {
			Debug.Log ("Cancel Button");
			Close ();
		}
	}
	private string GetSubmitURL (string text)
	{
		text = WWW.EscapeURL (text);
		var currentEventInfo = ApplicationManager.Instance.GetCurrentRunningvent ();

		string deviceUUID = SystemInfo.deviceUniqueIdentifier;
		string token = currentEventInfo.Token;
		if (currentEventInfo.IsAuthRequired) {
			token = string.Empty;
		}
		// Only the already-escaped number and notificationtype=1 change between calls. The token
		// is blanked when the event requires auth.
		string url = ApplicationManager.ServerIP + "api/sendmsg.jsp?uuid=" + WWW.EscapeURL (deviceUUID) + "&token=" + WWW.EscapeURL (token)+ "&sessionid=" + WWW.EscapeURL(currentEventInfo.Sessionid)+"&targetid=&contacttype=1&contactinfo=mobileno:"+text+"&notificationtype=1&messageinfo=";

		Debug.Log (ApplicationManager.ServerIP + "api/sendmsg.jsp");
		return url;
	}

	void Close()
	{
		if (CloseCallBack != null) {
			CloseCallBack ();
		}
	}
	bool ValidationCheck(string mobileNo)
	{
		// Passes only when the length equals characterLimit; the caller has already rejected an
		// empty string.
		if (mobileNo.Length != mobileField.characterLimit) {
			Debug.Log (mobileNo.Length + " " + mobileField.characterLimit);
			errorText.text = "Enter a valid Mobile no";

			return false;

		}

		errorText.text = string.Empty;
		return true;
	}
}
