/*
 * Runs as the app-wide controller and exposes itself through the static Instance. On Start it
 * instantiates the screen-manager prefab. If the network is reachable, it then sends a logoff
 * request for this device and only afterwards initialises event selection; the same logoff is sent
 * on quit. It also keeps the latest search response and the selected event, which other screens
 * read back through its getters.
 */
using UnityEngine;
using System.Collections;
using AlnoTro;
using LitJson;
using System;
using DranoLia.GUI;
public class ApplicationManager : MonoBehaviour {
    /// <summary>
    /// Base URL that every request built in these scripts starts with.
    /// </summary>
    public static string ServerIP = "http://dev.server.example/virtualvision/";
    
    public static ApplicationStates currentApplicationScreen;
    public static ApplicationManager Instance;
    public GameObject screenManagerObject;
    private ScreenManager currentScreenManager;

    private SearchResponse.Responses currentResponse;
    public EventSelection eventInitControler;
    SearchResponse.EventDataInfo currentRunningEvent;

    public ARAppControler arAppControler;

    

    void Start() {
        // Instance is only assigned here, so a script reading ApplicationManager.Instance before
        // this Start runs gets null.
        Instance = this;
        currentScreenManager = (Instantiate(screenManagerObject) as GameObject).GetComponent<ScreenManager>();
        currentApplicationScreen = ApplicationStates.HomeScreen;
        
        // Without network only the popup is shown, and eventInitControler.Init is never called.
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            ServicesErrorPopupHandler.ShowPopup("ERROR", "Please Check Your Internet Connection");
        }
        else {
            // Init runs after the logoff request completes, whether or not that request returned
            // an error.
            StartCoroutine(Disconnect(() => {
                eventInitControler.Init();
            }));
        }
    }

    public void OnEventSelected(SearchResponse.EventDataInfo selectedEventData) {
        currentRunningEvent = selectedEventData;
    }

    public SearchResponse.EventDataInfo GetCurrentRunningvent() {
        return currentRunningEvent;
    }

    void OnApplicationQuit() {
        StartCoroutine(Disconnect(null));
    }

    IEnumerator Disconnect(Action callBack)
    { 
        string uuid = SystemInfo.deviceUniqueIdentifier;
        string url = ServerIP 
            + "api/logoff.jsp?" 
            + "uuid=" + WWW.EscapeURL (uuid);

        WWW www = new WWW (url);
		yield return www;

        if (callBack != null)
            callBack();
    }

    public SearchResponse.Responses GetCurrentResponse() {
        return this.currentResponse;
    }

    public ScreenManager GetCurrentScreenManager() {
        return this.currentScreenManager;
    }

    /// <summary>
    /// Stores the response and warns when it holds zero events, but still forwards it. The cast
    /// expects the current GUI items manager to be an AppHomeScreenGUIHandler.
    /// </summary>
    public void OnResponseRecived(SearchResponse.Responses resp) {
        
        currentResponse = resp;
        int eventCount = resp.GetAllEvents().Count;
        if (eventCount == 0) {            
            ServicesErrorPopupHandler.ShowPopup("No Event Found","No Event Found In This Region");
        }
                
        (currentScreenManager.mcurGUIItemsManager as AppHomeScreenGUIHandler).OnResponseRecive(resp);
    }
}
