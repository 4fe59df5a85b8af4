/*
 * Shows the selected event's name, description, message and two logos, and routes the Enter and
 * Back buttons. Start hooks the button callback, hides Back when there is only one event, shows
 * the share and recommend buttons according to the event's flags, and then fills the texts. The
 * logos download in separate coroutines into static textures and rects that OnGUI draws once they
 * are set. Enter goes to the login screen when the event needs authentication, and to the AR
 * screen otherwise.
 */
using UnityEngine;
using System.Collections;
using DranoLia.Utility;
using AlnoTro;
using AlnoTroUI;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;

namespace DranoLia.GUI{
	public class EventDiscriptionScreenHandler : GUIItemsManager {
			
		public Text eventNameObj;
		public Text eventDiscriptionObj;
		public Text eventMessageObj;

		public static Texture2D logo1;
		public static Texture2D logo2;

		public Texture RefLogo1;
		public Texture RefLogo2;

			#region EventElement
				public string jsonEventResponse;
				private SearchResponse.EventDataInfo eventSelected;
				private bool isReday =false;
			#endregion

        public GameObject BackButton;
		public EventScreenHandler newScreen;
        public GameObject ShareableButtonObject;
        public GameObject RecomendButtobObject;

		private float screenFactor;

        #region Logo GUI Handling
				private float heightFact = 0.09f;// heightOfTexture
				#endregion
		// Use this for initialization
		void Start () {
						// Scales pixel margins against a 768-pixel-tall layout; on a 1536-pixel
						// screen the factor is 2, so the 10-pixel margin becomes 20.
						screenFactor = Screen.height/ 768f;
						newScreen.buttonClickCallBack = delegate(UnityEngine.UI.Button btn) {
                            OnSelectedObject(btn.name);
						};
						Init();
                       
                        if (ApplicationManager.Instance.GetCurrentResponse().GetAllEvents().Count == 1)
                        {
                            BackButton.SetActive(false);
                        }
						eventSelected = ApplicationManager.Instance.GetCurrentRunningvent ();
                        ShareableButtonObject.SetActive(eventSelected.IsSharable);
                        RecomendButtobObject.SetActive(eventSelected.IsRecommendable);
						InitialiseEvent ();
						Debug.Log(jsonEventResponse);
		}

		public override void OnEntryAnimationCompleted ()
		{

		}

		/// <summary>
		/// The callback runs only on success; a failed download is logged and leaves that logo
		/// null, so OnGUI skips it.
		/// </summary>
		IEnumerator DownLoadImage(string url, ImageDownLoadComplete callaback){
				WWW www = new WWW(url);
				yield return www;
				
				if (string.IsNullOrEmpty(www.error))
				{
						if (callaback != null)
								callaback(www.texture);
				}
				else
				{
						Debug.Log("URL : "+www.url);
						Debug.Log(www.error);
				}
		}
		

		delegate void ImageDownLoadComplete(Texture2D image);
		/// <summary>
		/// Initialises the event.
		/// </summary>
		public void InitialiseEvent(){
  eventNameObj.text = eventSelected.EventName;
  eventDiscriptionObj.text = eventSelected.EventDescription;
  eventMessageObj.text = eventSelected.EventMsg;
  StartCoroutine (
			DownLoadImage (eventSelected.LogoImageUrl1, (Texture2D image1) => {
				try {
						logo1 = image1;
						Debug.Log ("Loaded Logo 1");
						// Sizes the logo to 9% of the screen height and keeps its aspect ratio; on
						// a 1080-pixel screen a 200x100 logo scales by 0.972 to about 194x97,
						// placed at the top-left margin.
						float actualHeightOfTexture = Screen.height * heightFact;
						float heightFactor = actualHeightOfTexture / (logo1.height * 1.0f);
						textureRect1 = new Rect (10 * screenFactor, 10 * screenFactor, logo1.width * heightFactor, logo1.height * heightFactor);
						} catch (System.Exception exec) {
						Debug.Log ("Failed to Load URL :\n" + eventSelected.LogoImageUrl1);
						Debug.Log (exec.ToString ());
			}
		}));

				// The second logo downloads on its own, so a failed first logo does not hold it back.
				StartCoroutine (
				DownLoadImage (eventSelected.LogoImageUrl2, (Texture2D image2) => {	
				try {
						logo2 = image2;
						isReday = true;
						Debug.Log ("Loaded Logo 2");
						float actualHeightOfTexture1 = Screen.height * heightFact;
						float heightFactor1 = actualHeightOfTexture1 / (logo2.height * 1.0f);
						// Right-aligns the second logo: its left edge is the screen width minus
						// the scaled width and the margin.
						textureRect2 = new Rect (Screen.width - logo2.width * heightFactor1 - 10 * screenFactor, 10 * screenFactor, 
								                logo2.width * heightFactor1, logo2.height * heightFactor1);
				} catch (System.Exception exec) {
						Debug.Log ("Failed to Load URL :\n" + eventSelected.LogoImageUrl2);
						Debug.Log (exec.ToString ());
				}
				})
				);
		}
	
		void OnSelectedObject(string objName){
			if(objName == "EnterBT"){
					// Login comes first for protected events; otherwise the AR controller is set
					// up with the event before the AR screen loads.
					if(eventSelected.IsAuthRequired)
					{
						Debug.Log("Go For Login");
						_screenManager.LoadScreen("LoginScreen");
                        ApplicationManager.Instance.gameObject.GetComponent<AudioSource>().Play() ;
					}
					else
					{
						Debug.Log("Go For App SCreen");
						ApplicationManager.Instance.arAppControler.InitArWithEvent(eventSelected);
						_screenManager.LoadScreen("AppARScreen");
					}
			}else if(objName == "BackBT"){
					_screenManager.LoadScreen("AppHomeScreen");
			}
		}

		override public void OnSelectedEvent (GUIItem item)
		{
				// Selections are ignored until the manager has reached its Settled state.
				if (meState != eGUI_ITEMS_MANAGER_STATE.Settled)
						return;
				
				OnSelectedObject (item.name);
		}
		#region Logo Texture Handling
		public static Rect textureRect1;
		public static Rect textureRect2;
		#endregion

		public Image logo1Image;
		public Image logo2Image;
		void OnGUI(){
						if(logo1 != null)
							UnityEngine.GUI.DrawTexture(textureRect1,logo1);
						if(logo2 != null)
							UnityEngine.GUI.DrawTexture(textureRect2,logo2);
		}
		
	}
}
