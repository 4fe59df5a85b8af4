/*
 * Connects Vuforia target tracking to the AR controller and to the augmentation object. Init
 * stores the controller and registers this component as a trackable event handler. TargetCreated
 * forwards each recognised target id to the controller's OnSuccesfulScan. Tracking changes update
 * IsTracking, fire the optional callbacks, and show, hide or animate AugmentationObject according
 * to the isShow3dObject and isShowingVideoObject flags, which TargetDeleted clears.
 */
using System;
using System.Collections;
using System.Diagnostics;
using LitJson;
using DranoLia.GUI;
using AlnoTro;
using AlnoTro.MediaPlay;
using UnityEngine;
using Vuforia;
using Debug = UnityEngine.Debug;

public class ArAppContentManager : MonoBehaviour, ITrackableEventHandler
{
    public GameObject VideoPlayerObjectPrefab;
	public GameObject VideoScruberPrefab;
	public GameObject emptyGameObject;
    
   
    public GameObject AugmentationObject;
    public TrackableBehaviour trackableBehaviour;
    public AnimationsManager AnimationsManager;
    private bool isGetLocation = false;
    public bool isShowingVideoObject;
    private string fileName;
    private string url;
    private bool checkFileExist = false;
    private string vpath;
    private string deviceID;
    private bool isShow3dObject;

    private string mediaurl;
    private string token;
    private string suburlmedia;
    
    
    private string process;
    /// <summary>
    /// Holds the last status received in OnTrackableStateChanged.
    /// </summary>
    public TrackableBehaviour.Status currentState = TrackableBehaviour.Status.UNDEFINED;

    private ARAppControler arAppController;
    private WWW previousLoadedAssests;
	private GameObject loadedObject;

    /// <summary>
    /// Both callbacks are optional and are checked for null before they are invoked.
    /// </summary>
    public Action TargetFoundCallBack;
    public Action TargetLostCallBack;
    public bool IsTracking;

    public ARAppControler GetArAppControler()
    {
        return arAppController;
    }

	// Use this for initialization
	public void Init (ARAppControler arController) {
        arAppController = arController;
        deviceID = SystemInfo.deviceUniqueIdentifier;
        // Registration is what makes Vuforia call OnTrackableStateChanged on this object.
        trackableBehaviour.RegisterTrackableEventHandler(this);
        HideObject();
        enabled = true;
    }

    /// <summary>
    /// Fetches and parses a media-info reply and only logs it, plus any response code other than
    /// "100"; it stores nothing.
    /// </summary>
    private IEnumerator PingForMideaInfo(string url)
    {
        Debug.Log(url);
        WWW www = new WWW(url);
        // yield until its loaded
        yield return www;
        Debug.Log("Media JSON Data" + www.text.TrimStart());
        AbstractMediaResponse mediaResponse = AbstractMediaResponse.GetMediaInfo(www.text.TrimStart());
        if (mediaResponse.ResponseCode != "100")
        {
            Debug.Log(mediaResponse.ResponseCode + " : Error");
        }
    }
    public void TargetCreated(string UniqueId)
	{
        arAppController.OnSuccesfulScan(UniqueId);
	}
    /// <summary>
    /// With both flags false, a found target plays the 3D animation instead of showing the object,
    /// and a lost target hides it.
    /// </summary>
    public void TargetDeleted()
    {
        isShowingVideoObject = false;
        isShow3dObject = false;
    }
    #region PRIVATE_METHODS

    public void OnTrackableStateChanged(
        TrackableBehaviour.Status previousStatus,
        TrackableBehaviour.Status newStatus)
    {
        currentState = newStatus;

        // DETECTED and TRACKED count as found; every other status, UNDEFINED included, counts as
        // lost. The lost callback runs before IsTracking is set to false, so it still sees true.
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED)
        {
            TargetFound();
            IsTracking = true;
            if (TargetFoundCallBack != null)
            {
	            TargetFoundCallBack();
            }
        }
        else 
        {
            if (TargetLostCallBack != null)
            {
                TargetLostCallBack();
            }
            TargetLost();
            IsTracking = false;
        }
    }
	public void HideObject()
	{
        // Without an augmentation object, hiding does nothing.
        if (AugmentationObject == null)
            return;

        // Deactivates the object and disables renderers and colliders. ShowObject undoes all three.
        AugmentationObject.SetActive(false);
        Renderer[] rendererComponents = AugmentationObject.GetComponentsInChildren<Renderer>();
        Collider[] colliderComponents = AugmentationObject.GetComponentsInChildren<Collider>();
       
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = false;
        }
		
        foreach (Collider component in colliderComponents)
        {
            component.enabled = false;
        }
    }

    /// <summary>
    /// The flag only takes effect at the next TargetFound.
    /// </summary>
    public void Show3DObject()
    {
        isShow3dObject = true;
    }

    private void TargetFound()
    {
        // If Show3DObject was called, the object is shown directly; otherwise it is animated into
        // its 3D form.
        if (isShow3dObject)
        {
            ShowObject();
        }
        else
        {
            AnimationsManager.PlayAnimationTo3D(AugmentationObject);
        }

       
    }

    private void TargetLost()
    {
        // While video is showing, losing the target animates the object to 2D instead of hiding
        // it.
        if (isShowingVideoObject)
        {
            AnimationsManager.PlayAnimationTo2D(AugmentationObject);
        }
        else
        {
            HideObject();
        }
    }

    private void Update()
    {
        // Runs every frame, so PlayAnimationTo2D is requested again each frame while video is
        // shown and the target is not tracked.
        if (isShowingVideoObject)
        {
            if (IsTracking == false)
            {
                AnimationsManager.PlayAnimationTo2D(AugmentationObject);   
            }
        }
    }
    /// <summary>
    /// The counterpart of HideObject: it reactivates the object and turns every child renderer and
    /// collider back on.
    /// </summary>
    public void ShowObject()
    {
        if (AugmentationObject == null)
            return;

        AugmentationObject.SetActive(true);
        Renderer[] rendererComponents = AugmentationObject.GetComponentsInChildren<Renderer>();
        Collider[] colliderComponents = AugmentationObject.GetComponentsInChildren<Collider>();
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = true;
        }
        foreach (Collider component in colliderComponents)
        {
            component.enabled = true;
        }
    }
   
    #endregion // PRIVATE_METHODS	
}
