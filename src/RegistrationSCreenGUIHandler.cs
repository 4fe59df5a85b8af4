/*
 * Drives the registration screen: each field starts with a prompt string that OnFieldSlection
 * clears when the field is clicked. Submit and the SubmitBT item build a reg.jsp URL from the
 * field values, the session id and the device id, and DORegistration sends it and hands the
 * response to WebResponseHandler. After the popup closes, a successful response code returns to
 * the login screen, as cancelling does directly.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using AlnoTro;

public class RegistrationSCreenGUIHandler : GUIItemsManager
{

    GUISkin registrationSkin;

    GUITexture emailRefText;
    GUITexture mobileRefText;
    GUITexture cityRefText;
    GUITexture uidRefText;
    GUITexture pawdRefText;
    GUITexture rePawdRefText;



    char PasswordMaskChar = '*';
    /// <summary>
    /// Prompt texts shown until the field is clicked; whatever these hold when SubmitBT is pressed
    /// is what gets sent.
    /// </summary>
    string emailID = "ENTER EMAILID";
    string mobileNo = "ENTER MOBILE NO";
    string city = "ENTER CITY";
    string userID = "ENTER USER ID";
    string password = "ENTER PASSWORD";
    string rePassword = "REENTER PASSWORD";

    // Use this for initialization
    void Start()
    {
        Init();
    }

    /// <summary>
    /// Returns to the login screen, as the CancleBT item does.
    /// </summary>
    public void Cancle()
    {
        Debug.Log("Back To Login");
        _screenManager.LoadScreen("LoginScreen");
    }

    /// <summary>
    /// The userdata value is a comma-separated list of key:value pairs with each field value
    /// URL-escaped; session id and device id follow as their own query parameters.
    /// </summary>
    public void Submit(string userID, string city, string mobileNo, string emailID, string loginID, string password)
    {
        string id = SystemInfo.deviceUniqueIdentifier;
        SearchResponse.EventDataInfo eventData = ApplicationManager.Instance.GetCurrentRunningvent();

        Debug.Log("Session Id = " + eventData.Sessionid);
        string url = ApplicationManager.ServerIP + "api/reg.jsp?userdata=username:" + WWW.EscapeURL(userID)
            + ",address:" + WWW.EscapeURL(city) + ",mobile:" + WWW.EscapeURL(mobileNo) + ",emailid:" + WWW.EscapeURL(emailID) + ",loginid:" + WWW.EscapeURL(loginID) + ",password:"
            + WWW.EscapeURL(password) + "&sessionid=" + eventData.Sessionid + "&uuid=" + id;

        StartCoroutine(DORegistration(url));
    }

    /// <summary>
    /// Clears the prompt of the clicked field. For the four plain fields Destroy also removes the
    /// clicked MouseClickCallBack component; the two password fields keep theirs.
    /// </summary>
    void OnFieldSlection(MouseClickCallBack fieldItem)
    {

        switch (fieldItem.name)
        {
            case "ReEnterPasswordImgRefText":
                rePassword = string.Empty;
                break;
            case "PasswordImgRefText":
                password = string.Empty;
                break;
            case "CityNoImgRefText":

                city = string.Empty;
                Destroy(fieldItem);
                break;
            case "MobNoImgRefText":
                mobileNo = string.Empty;
                Destroy(fieldItem);
                break;
            case "EmailImgRefText":
                emailID = string.Empty;
                Destroy(fieldItem);
                break;
            case "UserIDImgRefText":
                userID = string.Empty;
                Destroy(fieldItem);
                break;

        }
    }

    /// <summary>
    /// On selected event. The specified item on pressed in the GUI Screen
    /// </summary>
    /// <param name="item">Selected Object</param>
    public override void OnSelectedEvent(GUIItem item)
    {

        if (meState != eGUI_ITEMS_MANAGER_STATE.Settled)
        {
            return;
        }
        if (item.name == "SubmitBT")
        {

            string id = SystemInfo.deviceUniqueIdentifier;
            SearchResponse.EventDataInfo eventData = ApplicationManager.Instance.GetCurrentRunningvent();

            Debug.Log("Session Id = " + eventData.Sessionid);
            // Here loginid is filled from userID, so the user name and login id sent are the same
            // value.
            string url = ApplicationManager.ServerIP + "api/reg.jsp?userdata=username:" + WWW.EscapeURL(userID)
                + ",address:" + WWW.EscapeURL(city) + ",mobile:" + WWW.EscapeURL(mobileNo) + ",emailid:" + WWW.EscapeURL(emailID) + ",loginid:" + WWW.EscapeURL(userID) + ",password:"
                + WWW.EscapeURL(password) + "&sessionid=" + eventData.Sessionid + "&uuid=" + SystemInfo.deviceUniqueIdentifier;

            StartCoroutine(DORegistration(url));
        }
        else if (item.name == "CancleBT")
        {
            Debug.Log("Back To Login");
            _screenManager.LoadScreen("LoginScreen");


        }
    }

    /// <summary>
    /// Waits for the request, then lets WebResponseHandler show its popup with the success popup
    /// enabled; PopupFinishedCallBack runs when that popup finishes.
    /// </summary>
    IEnumerator DORegistration(string url)
    {
        WWW www = new WWW(url);

        yield return www;
        System.Action PopupFinishedCallBack = () =>
        {
            Debug.Log("Popup Finished From Registration");
            // Only an error-free response whose "Response Code" is "100" moves on to the login
            // screen; any other code stays here.
            if (string.IsNullOrEmpty(www.error))
            {
                JsonData data = JsonMapper.ToObject(www.text);
                if (data["Response Code"].ToString() == "100")
                {
                    Debug.Log("Registration Succes Popup Finished");

                    _screenManager.LoadScreen("LoginScreen");
                }
            }
            else
            {
                Debug.Log(www.error);
            }
        };

        WebResponsePopupInfo info = WebResponsePopupInfo.GetDefault();
        info.IsRequestSuccesPopup = true;
        WebResponseHandler.Instance.OnResponse(www, info, null, PopupFinishedCallBack);


    }

    /// <summary>
    /// Converts a viewport-space texture (position and scale in 0..1) to a pixel Rect with a
    /// top-left origin. Example: position (0.5, 0.5), scale (0.2, 0.1) on 1000x800 gives x 400, y
    /// (1 - 0.55) * 800 = 360, width 200, height 80.
    /// </summary>
    Rect GetRectOfTexture(GameObject texture)
    {
        Rect rect = new Rect (); 
        Vector3 pos = texture.transform.position;
        pos.x -= texture.transform.lossyScale.x / 2;
        pos.y += texture.transform.lossyScale.y / 2;
        pos.y = 1 - pos.y;
        rect.x = pos.x * Screen.width;
        rect.y = pos.y * Screen.height;

        rect.width = texture.transform.lossyScale.x * Screen.width;
        rect.height = texture.transform.lossyScale.y * Screen.height;
        return rect;
    }

    void OnGUI3()
    {
    }
}
