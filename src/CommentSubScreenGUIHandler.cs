/*
 * Shows the comments for the current event and scanned target, and lets the user post a new one.
 * Start builds a query URL from the device id, the running event's token and the scan id, fetches
 * it through the GetServerResponse coroutine, and writes every returned comment into one text
 * block. OnClick works from the pressed button's name: submit sends the typed text to a second
 * endpoint and, when no error comes back, appends that comment locally; cancel and close run
 * closeScreenCallBack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using AlnoTro;
using UnityEngine.UI;

public class CommentSubScreenGUIHandler : MonoBehaviour
{
	delegate void ServerResponseCallBack(WWW www);
	public Action closeScreenCallBack;
	public Text commentTextObject;
	public InputField inputField;
	private string commentText;
    private bool IsViewAll;

	List<CommentData> comments;
    public Button toggleButtonView;

	// Use this for initialization
	void Start ()
	{
		string url = GetCommentURL ();
		// The lambda runs only after the download finishes; any exception while parsing or
		// building the text is caught and leaves the displayed text as it was.
		StartCoroutine (GetServerResponse (url , (WWW www) => {

			try{
				comments = CommentData.GetCommentsOfJSON(www.text);
				string completeComment = string.Empty;
				foreach(CommentData data in comments){
					string noteComment = string.Empty;
					// Each entry is a "Name :" line, then the comment body, then a tab-indented
					// date and a blank line.
					noteComment += "Name : "+data.CommentId +"\n";
					noteComment +=data.CommentValue;
					noteComment += "\n\t" + data.CommentDate +"\n\n";

					completeComment += noteComment;

				}
				commentTextObject.text = completeComment;
			}
			catch{
			}

		}));
	}

	IEnumerator GetServerResponse (string url, ServerResponseCallBack callback)
	{
		
		WWW www = new WWW (url);
		yield return www;
		if (callback != null)
			callback (www);
	}

	string GetCommentURL ()
	{
		SearchResponse.EventDataInfo eventDataInfo = ApplicationManager.Instance.GetCurrentRunningvent ();
		string uniqueID = SystemInfo.deviceUniqueIdentifier;
		string scanID = ApplicationManager.Instance.arAppControler.GetScanID ();
		string url = ApplicationManager.ServerIP + "api/comment.jsp?uuid=" + WWW.EscapeURL (uniqueID) + "&token=" + WWW.EscapeURL (eventDataInfo.Token) + "&targetid=" + WWW.EscapeURL (scanID);
		return url;
	}

	string GetSubmitURL (string text)
	{
		SearchResponse.EventDataInfo eventDataInfo = ApplicationManager.Instance.GetCurrentRunningvent ();
		string uniqueID = SystemInfo.deviceUniqueIdentifier;
		string scanID = ApplicationManager.Instance.arAppControler.GetScanID ();
		// The text is URL-escaped in OnClick before this call, so it is appended here as it
		// stands.
		string url = ApplicationManager.ServerIP + "api/save.jsp?uuid=" + uniqueID + "&token=" + WWW.EscapeURL (eventDataInfo.Token) + "&targetid=" + WWW.EscapeURL (scanID) + "&type=8&userdata=" + text;
		return url;
	}
    //SubmitButton  CancelButton  ViewAllButton hideAllButton CloseButton
	public void OnClick (GameObject buttonObject)
	{
		if (buttonObject.name == "SubmitButton") {
			Debug.Log ("Submit Button Clicked");
			if(string.IsNullOrEmpty(inputField.text)){
				return;
			}
			commentText = inputField.text;
			inputField.text = string.Empty;
			commentText = WWW.EscapeURL (commentText);
			string url = GetSubmitURL (commentText);
			// Each response echoes its own comment, even when another is sent before it arrives.
			string sentComment = commentText;

			StartCoroutine (GetServerResponse (url, (WWW www) => {
				WebResponsePopupInfo popupInfo = WebResponsePopupInfo.GetDefault ();
				WebResponseHandler.Instance.OnResponse (www, popupInfo);

				Debug.Log("Error = "+www.error);
				#region Handling Submit Response
				Debug.Log("Response = "+www.text);
				ServicesResponsePopupData respose =  new ServicesResponsePopupData();
				// Only a response with no error appends the comment. It is built in the same
				// layout as in Start, but with the stored user name and the local time, so it
				// shows up without reloading the list.
				if (string.IsNullOrEmpty(www.error)) {
					respose.message = "Some Network Error";
					respose.responseCode = eResponseCode.FAILED;
					Debug.Log(System.DateTime.Today.Date.ToString());
					string noteComment = string.Empty;
					noteComment += "Name : "+ ApplicationManager.Instance.GetCurrentRunningvent().NameOfUser +"\n";
					noteComment += WWW.UnEscapeURL(sentComment);
					noteComment += "\n\t" + System.DateTime.Now.ToString("dd-MMMM-yyyy hh:mm tt") + "\n\n";
					commentTextObject.text += noteComment;
				}
				#endregion
			}));
		} else if (buttonObject.name == "CancelButton" || buttonObject.name =="CloseButton") {
                        if (closeScreenCallBack !=null)
			            closeScreenCallBack ();
		} else if (buttonObject.name == "ViewAllButton" || buttonObject.name == "hideAllButton") {
			// Both buttons flip the same flag, so each press of either one alternates it.
			IsViewAll = !IsViewAll;
		}
	}

}
