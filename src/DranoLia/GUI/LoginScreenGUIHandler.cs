/*
 * Sends a login request for the running event and reacts to the JSON reply. DoLogin puts the
 * device id and session id into the URL and starts the DOLogin coroutine with a POST form. A
 * success code stores the token and user name on the running event, starts AR and loads the AR
 * screen; any other code, or a reply that fails to parse, goes to the shared response popup, and a
 * transport error shows a network popup.
 */
using UnityEngine;
using System.Collections;
using AlnoTro;
using DranoLia.Utility;
using AlnoTroUI;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;

namespace DranoLia.GUI{
	public class LoginScreenGUIHandler : GUIItemsManager {
			
		#region Login Web Service
		string loginURL = string.Empty;
		
		#endregion
		
		// Use this for initialization
		void Start () {
			// Only a base value; DoLogin replaces the whole URL before each request.
			loginURL = ApplicationManager.ServerIP + "api/auth.jsp?";
			Init ();
		}
		
		/// <summary>
		/// Turns a viewport-space transform into a GUI pixel rect with a top-left origin. With
		/// position (0.5,0.5), scale (0.2,0.1) and an 800x600 screen, it gives x=320,
		/// y=(1-0.55)*600=270, width 160 and height 60.
		/// </summary>
		Rect GetRectOfTexture(GameObject texture){
			Rect rect = new Rect ();
			Vector3 textPosition = texture.transform.position;
			textPosition.x -= texture.transform.lossyScale.x/2;
			textPosition.y += texture.transform.lossyScale.y/2;
			textPosition.y = 1f - textPosition.y;
			rect.x = textPosition.x * Screen.width;
			rect.y = textPosition.y  *  Screen.height;
			rect.width = texture.transform.lossyScale.x * Screen.width;
			rect.height = texture.transform.lossyScale.y * Screen.height;
			return rect;
		}
		
		
		
		/// <summary>
		/// Dos the login.
		/// </summary>
		public void DoLogin(string userName , string password){
			string uniqueId = SystemInfo.deviceUniqueIdentifier;
			SearchResponse.EventDataInfo eventData = ApplicationManager.Instance.GetCurrentRunningvent ();
			// The ids are escaped into the query string; the credentials, nulls as empty strings, go in
			// the POST body, so the password stays out of URLs and the logs that keep them.
			loginURL = ApplicationManager.ServerIP +"api/auth.jsp?uuid=" + WWW.EscapeURL (uniqueId) + "&sessionid=" + WWW.EscapeURL (eventData.Sessionid);
			WWWForm credentials = new WWWForm ();
			credentials.AddField ("loginid", userName ?? string.Empty);
			credentials.AddField ("password", password ?? string.Empty);
			StartCoroutine (DOLogin (loginURL, credentials));
		}
		
		
		public void DoSignUp(){
			_screenManager.LoadScreen("ResistrationScreen");
		}
		
		public void GoBack(){
				_screenManager.LoadScreen("EventDiscriptionScreenHandler");
		}
		
		override public void OnSelectedEvent(GUIItem item)
		{
		}

		IEnumerator DOLogin(string url, WWWForm form)
		{
				WWW www = new WWW(url, form);
				yield return www;
				if (string.IsNullOrEmpty(www.error))
				{
							try {
								JsonData jsonResp = JsonMapper.ToObject (www.text);
								int  responseCode = 0;
								// A code that won't parse stays 0, which is not the success code,
								// so it takes the failure path.
								int.TryParse (jsonResp["Response Code"].ToString (), out responseCode);
								// The token and message are read before the code check, so a reply
								// missing them throws into the catch below and shows the popup.
								string token = jsonResp["Data"]["token"].ToString ();
						
								string responseMessage = jsonResp["Message"].ToString ();
								// 100 is the only code that counts as success, and only then are the
								// token and user name stored.
								if (responseCode == (int)eResponseCode.SUCCESS) {
										ApplicationManager.Instance.GetCurrentRunningvent ().Token = token;
										ApplicationManager.Instance.GetCurrentRunningvent().NameOfUser = jsonResp["Data"]["username"].ToString ();
										Debug.Log("Login SUCCESS Going To App Screen");
										ApplicationManager.Instance.arAppControler.InitArWithEvent(ApplicationManager.Instance.GetCurrentRunningvent ());
										_screenManager.LoadScreen("AppARScreen");
								} else {
										WebResponsePopupInfo info = WebResponsePopupInfo.GetDefault ();
										 WebResponseHandler.Instance.OnResponse (www, info);
								}
						} catch {
								WebResponsePopupInfo info = WebResponsePopupInfo.GetDefault ();
								WebResponseHandler.Instance.OnResponse (www, info);
						}
				}
				else
				{
						ServicesErrorPopupHandler.ShowPopup("NETWORK ERROR", www.error, null, null);
				}
		}
	}
}
