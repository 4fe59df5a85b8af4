/*
 * Handles a sub-screen that sends an email address and a typed experience message to sendmsg.jsp.
 * The Button item starts GetServerResponse, a coroutine that waits for the request and passes the
 * finished WWW to a callback; that callback shows the response popup and closes the screen through
 * closeScreenCallBack, as the close button does directly.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using AlnoTro;

public class ShareExperenceSubScreenHandler : MonoBehaviour
{
    public System.Action closeScreenCallBack;
    public Text emailIdText;
    public Text expText;
    // Use this for initialization
    void Start()
    {

    }
    delegate void ServerResponseCallBack(WWW www);
    /// <summary>
    /// Generic wait-then-callback helper; with a null callback the request simply finishes
    /// unobserved.
    /// </summary>
    IEnumerator GetServerResponse(string url,ServerResponseCallBack callback)
    {
        WWW www = new WWW(url);

        yield return www;
        if(callback != null)
        {
            callback(www);
        }
    }

    /// <summary>
    /// Both user texts are escaped before being appended, and messageinfo carries the message text.
    /// </summary>
    string GetSubmitURL(string textEmail, string textMsg)
    {
        textEmail = WWW.EscapeURL(textEmail);
        textMsg = WWW.EscapeURL(textMsg);
        SearchResponse.EventDataInfo eventData = ApplicationManager.Instance.GetCurrentRunningvent();
        string uniqueDeviceID = SystemInfo.deviceUniqueIdentifier;
        string ar_ScanID = ApplicationManager.Instance.arAppControler.GetScanID();
        string url = ApplicationManager.ServerIP + "api/sendmsg.jsp?uuid=" + WWW.EscapeURL(uniqueDeviceID) + "&token=" + WWW.EscapeURL(eventData.Token) + "&targetid=" + WWW.EscapeURL(ar_ScanID) +
            "&contacttype=0&contactinfo=emailid:" + textEmail + "&notificationtype=" +4 + "&messageinfo=" + textMsg;
        return url;
    }
    public void OnClick(GameObject buttonObject)
    {
        if (buttonObject.name == "CloseButton")
        {
            if (closeScreenCallBack != null)
            {
                closeScreenCallBack();
            }
        }
        else if (buttonObject.name == "Button")
        {
            // The screen closes right after the response popup is handed over, whether the request
            // succeeded or not.
            StartCoroutine(GetServerResponse(GetSubmitURL(emailIdText.text, expText.text),(WWW www)=>
            {
                WebResponsePopupInfo info = WebResponsePopupInfo.GetDefault();
                info.IsRequestSuccesPopup = true;
                WebResponseHandler.Instance.OnResponse(www, info, null, null);
                if (closeScreenCallBack != null)
                {
                    closeScreenCallBack();
                }
            }));
        }
    }
}
