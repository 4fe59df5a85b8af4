/*
 * Runs a popup where the user enters a mobile number and sends it to the server. On Submit_Button,
 * OnButtonClicked reads mobileField and shows a message if it is empty. Otherwise it validates the
 * number with ValidationCheck, and if that passes it sends one request with the URL from
 * GetSubmitURL through WebResponseHandler. The request's callback closes the popup through
 * CloseCallBack, and Close_Button closes it directly.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using AlnoTro;


public class IsRecommendableScreenhandler : MonoBehaviour {

	public Action CloseCallBack;


	public InputField mobileField;

	public Text errorText;

	bool isValidationSuccess;

	string mobileNo;
	/// <summary>
	/// Set before the request goes out and never cleared, so this instance sends at most one
	/// request and later Submit clicks only log.
	/// </summary>
	bool IsSubmited = false;
	public void OnButtonClicked (UnityEngine.UI.Button buttonClicked)
	{
		if (buttonClicked.name == "Submit_Button") {
			mobileNo = mobileField.text;
			if (string.IsNullOrEmpty (mobileNo)) {
				errorText.text = "Enter Mobile num";
			} else {

				isValidationSuccess = ValidationCheck (mobileNo);
				if (isValidationSuccess && !IsSubmited) {
					IsSubmited = true;
					WebResponsePopupInfo webReponseObject = WebResponsePopupInfo.GetDefault (); 
					webReponseObject.IsRequestSuccesPopup = true;
					Debug.Log ("Success");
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


	void Close()
	{
		if (CloseCallBack != null) {
			CloseCallBack ();
		}
	}


	bool ValidationCheck(string mobileNo)
	{
		// The length must equal characterLimit exactly: with a limit of 10, a 9-digit entry fails.
		// A characterLimit of 0 lets no non-empty entry pass.
		if (mobileNo.Length != mobileField.characterLimit) {
			Debug.Log (mobileNo.Length + " " + mobileField.characterLimit);
			errorText.text = "Enter a valid Mobile no";

			return false;
		
		}

		errorText.text = string.Empty;
		return true;
	}

	private string GetSubmitURL (string text)
	{
		text = WWW.EscapeURL (text);
		var currentEventInfo = ApplicationManager.Instance.GetCurrentRunningvent ();

		string deviceUUID = SystemInfo.deviceUniqueIdentifier;
		string token = currentEventInfo.Token;
		// When the event requires auth, the token parameter is sent empty.
		if (currentEventInfo.IsAuthRequired) {
			token = string.Empty;
		}
		// The number was escaped above and follows the literal "mobileno:" prefix.
		// notificationtype is 2 here.
		string url = ApplicationManager.ServerIP + "api/sendmsg.jsp?uuid=" + WWW.EscapeURL (deviceUUID) + "&token=" + WWW.EscapeURL (token)+ "&sessionid=" + WWW.EscapeURL(currentEventInfo.Sessionid)+"&targetid=&contacttype=1&contactinfo=mobileno:"+text+"&notificationtype=2&messageinfo=";

		Debug.Log (ApplicationManager.ServerIP + "api/sendmsg.jsp");
		return url;
	}
}
