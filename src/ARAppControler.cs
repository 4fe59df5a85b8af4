/*
 * Runs the AR scanning session from event setup to media playback and back. InitArWithEvent loads
 * cloud recognition keys from the running event's config, enters the scanning state, initialises
 * the content manager and hands rendering over from the main camera. When the content manager
 * reports a recognised target, OnSuccesfulScan builds a media-info request, and a coroutine parses
 * the reply and then either plays it through a media play controller or falls back to scanning.
 * The shared arState decides what GoBack (and Escape) does: close the media and rescan, or leave
 * AR for the home screen. DoLike saves a like or unlike against the last scanned target id.
 */
using System;
using System.Collections;
using LitJson;
using DranoLia.GUI;
using AlnoTro;
using AlnoTro.MediaPlay;
using UnityEngine;
using Vuforia;

public class ARAppControler : MonoBehaviour
{
    /// <summary>
    /// None while the AR object is off, ScaningImage while cloud recognition looks for a target,
    /// SHowingMedia from a successful scan until the media is closed or the server returns no
    /// media.
    /// </summary>
    private enum eARAppState
    {
        None = 0,
        ScaningImage = 1,
        SHowingMedia = 2,
    }

    public ArAppContentManager contentmanager;
    public CloudRecoBehaviour cloudRecoBehaviour;
    public Camera mainCamera;

    private AbstractMediaResponse currentMediaResponse;
    private IMediaPlayControler mediaPlayCOntroler;
    /// <summary>
    /// Set by each OnSuccesfulScan and never cleared when media closes, so DoLike and GetScanID
    /// keep referring to the most recent target.
    /// </summary>
    private string currentScanId;

    [SerializeField]private eARAppState arState = eARAppState.None;

	// Use this for initialization
	void Start ()
	{
        // The AR object is switched off at startup; InitArWithEvent is what turns it back on.
        gameObject.SetActive(false);
    }

    public IMediaPlayControler GetCurrentMediaPlayCOntroler()
    {
        return mediaPlayCOntroler;
    }

    public void InitArWithEvent(SearchResponse.EventDataInfo eventData)
    {
        SearchResponse.Responses currentResponse = ApplicationManager.Instance.GetCurrentResponse();
        // The event's config supplies the cloud recognition keys, so recognition runs against that
        // event's target set.
        SearchResponse.ConfigFile configFile = currentResponse.GetConfigOfEvent(eventData);
        cloudRecoBehaviour.AccessKey = configFile.AccessKey;
        cloudRecoBehaviour.SecretKey = configFile.SecretKey;
        arState = eARAppState.ScaningImage;
        // Init registers the trackable handler and hides the augmentation object, so it runs
        // before the object is activated.
        contentmanager.Init(this);
        gameObject.SetActive(true);
        // The main camera stays off while AR is active; GoHome switches it back on.
        mainCamera.enabled = false;
    }

    void Update()
    {
        // On Android the back button arrives as KeyCode.Escape, so it follows the same GoBack
        // path.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            GoBack(); 
        }
    }
    
    /// <summary>
    /// Called by ArAppContentManager.TargetCreated. The state switches to SHowingMedia before the
    /// request goes out, so a back press during the download closes media instead of leaving AR.
    /// </summary>
    public void OnSuccesfulScan(string UniqueId)
    {
        currentScanId = UniqueId;
        arState = eARAppState.SHowingMedia;
        // Left empty on any other platform, such as the editor, so the request carries
        // "devicetype=" with no value.
        string platform = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            platform = "android";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            platform = "ios";
        }

        Debug.Log("Scan Successfull ID = " + UniqueId);
        SearchResponse.EventDataInfo currentEvent = ApplicationManager.Instance.GetCurrentRunningvent();
        string deviceuid = SystemInfo.deviceUniqueIdentifier;
        // Produces ServerIP +
        // "api/mediaInfo.jsp?uuid=<id>&token=<token>&targetid=<UniqueId>&devicetype=android", with
        // each value URL-escaped.
        string send_URL = ApplicationManager.ServerIP + "api/mediaInfo.jsp?uuid=" + WWW.EscapeURL(deviceuid) +
                          "&token=" + WWW.EscapeURL(currentEvent.Token) +
                          "&targetid=" +
                          WWW.EscapeURL(UniqueId) + "&devicetype=" + platform;

        StartCoroutine(PingForMideaInfo(send_URL));
    }

    public void DoLike(int noOfLike, Action callBack = null, bool isLike = true)
    {
        // With isLike false the suffix becomes "&action=unlike"; with isLike true no action
        // parameter is sent at all.
        string action = "&action=";
        if (!isLike)
        {
            action += "unlike";
        }
        else
        {
            action = string.Empty;
        }
        SearchResponse.EventDataInfo currentEvent = ApplicationManager.Instance.GetCurrentRunningvent();
        string deviceuid = SystemInfo.deviceUniqueIdentifier;
        // The type parameter carries the integer value of eMediaTypes.LIKE.
        int TypeLike = (int)eMediaTypes.LIKE;
        string send_URL = ApplicationManager.ServerIP + "api/save.jsp?uuid=" + WWW.EscapeURL(deviceuid) + "&token=" + WWW.EscapeURL(currentEvent.Token) + "&targetid=" +
                         WWW.EscapeURL(currentScanId) + "&type=" + TypeLike + action;
        StartCoroutine(PingForLike_ToSave(send_URL,callBack));
    }

    public string GetScanID()
    {
        return currentScanId;
    }

    private IEnumerator PingForLike_ToSave(string url, Action callBack = null)
    {
        WWW www = new WWW(url);
        yield return www;
        WebResponsePopupInfo info = WebResponsePopupInfo.GetNull();
        // The reply goes to the shared WebResponseHandler with an empty popup info, and the
        // callback runs whatever the outcome.
        WebResponseHandler.Instance.OnResponse(www, info, null, null);
        if (callBack != null)
        {
            callBack();
        }
        Debug.Log("Send URL = \n" + url);
        Debug.Log("Media JSON Data" + www.text.TrimStart());
    }

    /// <summary>
    /// When the current screen's GUI manager is an AppArSCreenHandler it toggles that handler's
    /// media view; otherwise it loads the AppARScreen screen.
    /// </summary>
    private void ChangeScreen(bool isMedia)
    {
        ScreenManager currentSCreenManager = ApplicationManager.Instance.GetCurrentScreenManager();
        AppArSCreenHandler screenHandler = currentSCreenManager.mcurGUIItemsManager as AppArSCreenHandler;
        if (screenHandler != null)
        {
            screenHandler.OnMediaShow(isMedia);
        }
        else
        {
            currentSCreenManager.LoadScreen("AppARScreen");
        }
    }

    private IEnumerator PingForMideaInfo(string url)
    {
        Debug.Log(url);
        WWW www = new WWW(url);
        // yield until its loaded
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            ServicesErrorPopupHandler.ShowPopup("Error", www.error);
        }
        else
        {
            Debug.Log("Media JSON Data" + www.text.TrimStart());
            // The body is trimmed of leading whitespace before it is parsed into a media response.
            currentMediaResponse = AbstractMediaResponse.GetMediaInfo(www.text.TrimStart());
            // Any code other than "100" drops the response, resets the content manager's display
            // flags and re-enables cloud recognition, so another target can be recognised.
            if (currentMediaResponse.ResponseCode != "100")
            {
                Debug.Log(currentMediaResponse.ResponseCode + " : Error");
                arState = eARAppState.ScaningImage;

                ServicesErrorPopupHandler.ShowPopup("ERROR", "No Media Found, Starting New Scan");
                currentMediaResponse = null;
                contentmanager.TargetDeleted();
                cloudRecoBehaviour.CloudRecoEnabled = true;
            }
            else
            {
                // The player type is chosen from the response's mediaData and is given the content
                // manager, which owns the augmentation object.
                mediaPlayCOntroler = AbstractMediaPlayControler.GetMediaPlayer(currentMediaResponse.mediaData,contentmanager);
                mediaPlayCOntroler.Play();

                // Poll question media ends here and skips the screen change.
                if (currentMediaResponse.mediaData.launchData is PollQuestionLaunchData)
                {
                    yield break;
                }
                ChangeScreen(true);
            }
        }
    }

    public AbstractMediaResponse GetCurrentMediaResponse()
    {
        return currentMediaResponse;
    }

    /// <summary>
    /// In the None state a back press does nothing.
    /// </summary>
    public void GoBack()
    {
        if (arState == eARAppState.ScaningImage)
        {
            GoHome();
        }
        else if (arState == eARAppState.SHowingMedia)
        {
            CloseCurrentMedia();
        }
    }

    /// <summary>
    /// Follows the same reset as a failed media lookup, and also cleans up the player and hides the
    /// media view.
    /// </summary>
    private void CloseCurrentMedia()
    {
        arState = eARAppState.ScaningImage;
        Debug.Log("Cloasing Current Media And Start New Scan");
        ServicesErrorPopupHandler.ShowPopup(string.Empty, "Starting New Scan");
        currentMediaResponse = null;
        contentmanager.TargetDeleted();
        if (mediaPlayCOntroler != null)
        {
            mediaPlayCOntroler.CleanUp();
        }
        cloudRecoBehaviour.CloudRecoEnabled = true;
        ChangeScreen(false);
    }

    /// <summary>
    /// Reverses InitArWithEvent: the AR object goes off, the main camera comes back and the home
    /// screen loads.
    /// </summary>
    private void GoHome()
    {
        arState = eARAppState.None;
        Debug.Log("Go Back to Home Screen");
        gameObject.SetActive(false);
        mainCamera.enabled = true;
        ApplicationManager.Instance.GetCurrentScreenManager().LoadScreen("AppHomeScreen");
    }
}
