/*
 * Handles a sub-screen that sends the entered email address to sendmsg.jsp for the current event
 * and scan target. OnClick dispatches by button name; Submit waits for the request, shows the
 * response popup through WebResponseHandler and then closes the screen through
 * CloseScreenCallBack.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using UnityEngine.UI;
using AlnoTro;

public class ShareAssetsSubScreenGUIHandler : MonoBehaviour
{
    public System.Action CloseScreenCallBack;
    public Text textObject;
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// The screen is closed right after the response is handed over, whatever its result.
    /// </summary>
    IEnumerator Submit(string url)
    {
        WWW www = new WWW(url);

        yield return www;
        WebResponsePopupInfo info = WebResponsePopupInfo.GetDefault();
        info.IsRequestSuccesPopup = true;
        WebResponseHandler.Instance.OnResponse(www,info, null, null);
        if (CloseScreenCallBack != null)
        {
            Debug.Log("Submit Data");
            CloseScreenCallBack();
        }

    }

    /// <summary>
    /// The email text is escaped once here before being appended, and messageinfo is left empty.
    /// </summary>
    string GetSubmitURL(string text)
    {
        text = WWW.EscapeURL(text);
        SearchResponse.EventDataInfo eventData = ApplicationManager.Instance.GetCurrentRunningvent();
        string uniqueDeviceID = SystemInfo.deviceUniqueIdentifier;
        string ar_ScanID = ApplicationManager.Instance.arAppControler.GetScanID();

        string url = ApplicationManager.ServerIP + "api/sendmsg.jsp?uuid=" + WWW.EscapeURL(uniqueDeviceID) + "&token=" + WWW.EscapeURL(eventData.Token) + "&targetid=" + WWW.EscapeURL(ar_ScanID) +
            "&contacttype=0&contactinfo=emailid:" + text + "&notificationtype=" + 4 + "&messageinfo=";
        return url;
    }

    /// <summary>
    /// Buttons are told apart only by their GameObject names, CloseButton and SubmitButton.
    /// </summary>
    public void OnClick(GameObject buttonObject)
    {
        Debug.Log(buttonObject.name);
        if (buttonObject.name == "CloseButton")
        {
            Debug.Log("Close Button");
            if (CloseScreenCallBack != null)
            {
                CloseScreenCallBack();
            }
        }
        else if (buttonObject.name == "SubmitButton")
        {
            Debug.Log(buttonObject.name);
            Debug.Log(textObject.text);
            StartCoroutine(Submit(GetSubmitURL(textObject.text)));
        }
    }
}
