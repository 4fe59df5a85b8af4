/*
 * Shows a progress bar for one WWW download at a time. InitLoadingBar throws while an earlier load
 * is still running; otherwise it resets the fill, sets the message, shows the bar and stores the
 * request. Once shown, Update copies the request's progress into the fill each frame until it is
 * done, then hides the bar and returns to waiting.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingBarHandler : MonoBehaviour
{
	public static LoadingBarHandler Instance;
    public delegate void LoadingCallBack();
	LoadingCallBack CallBack;
    public Text _Text;
    public Image _fillerImage;
	WWW wwwNow;
	
		enum LoadingState
		{
				WaitingForLaoding,
				Loading
		};
		LoadingState NowLoadingState;

		void Awake ()
		{
				// Hidden at start, so Update does nothing until InitForLoading activates the
				// object.
				gameObject.SetActive (false);
				Instance = this;
				CallBack = Loading;
				Debug.Log("Loading Initialised ");
		}
	void Update(){
			if(NowLoadingState == LoadingState.Loading){
				if(!wwwNow.isDone){
					Loading();
				}
				else{
					FinishLoading();
				}
			}
		}
		public LoadingCallBack InitLoadingBar (string msg , WWW wwwObject)
		{
				if (NowLoadingState == LoadingState.Loading)
						throw new LoadingExeption (" Prev Loading Assets is Not Finished , Can Load  " + msg);

				InitForLoading (msg);
		wwwNow = wwwObject;
				// Returns the delegate for Loading, so a caller can push a progress update itself.
				return CallBack;
		}
		void InitForLoading (string msg)
		{
				Debug.Log("Initialise The Loading "+msg);
				NowLoadingState = LoadingState.Loading;
                _fillerImage.fillAmount = 0;
                _Text.text = msg;
				gameObject.SetActive (true);
		}
		

		void FinishLoading ()
		{
				gameObject.SetActive (false);
				NowLoadingState = LoadingState.WaitingForLaoding;
		}
		void Loading ()
		{
				float now = wwwNow.progress;
				Debug.Log ("Loading Progress = " + now);
                _fillerImage.fillAmount = now;
		}
}

public class LoadingExeption : System.Exception
{
		public LoadingExeption (string msg) : base (msg)
		{
		}
}
