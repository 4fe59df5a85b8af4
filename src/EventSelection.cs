/*
 * Looks for events near this device and forwards the server's answer to ApplicationManager. Init
 * reads the device ID with dashes removed and starts FindingLocation. That coroutine waits up to
 * about 20 seconds for the location service, stores latitude and longitude as text, and raises
 * isGetLocation. Update sees the flag and starts checkForEvents. checkForEvents sends the ID and
 * coordinates to the connect endpoint, parses the reply with Responses.GetResponseByJSON and
 * passes it on. If the user has location disabled, the flag is never raised and no request is
 * sent.
 */
using UnityEngine;
using System.Collections;
using AlnoTro.SearchResponse;
using AlnoTroUI;
using DranoLia.Utility;

public class EventSelection : MonoBehaviour {

    private string uniqueDeviceId;
    private string lati;
    private string longi;
    string url;
    bool isGetLocation = false;

    public DranoLia.GUI.MainMenuScreenGUI _mainMenuScreen;


	// Called by ApplicationManager once this device is logged off.
	public void Init () {
        uniqueDeviceId = SystemInfo.deviceUniqueIdentifier;
        uniqueDeviceId = uniqueDeviceId.Replace("-", string.Empty);
        Debug.Log(uniqueDeviceId);

        StartCoroutine(FindingLocation());
	
	}
	
	// Update is called once per frame
	void Update () {
        if (isGetLocation)
        {
            StartCoroutine(checkForEvents());
            // The flag is cleared right after starting the coroutine, so each location result
            // causes exactly one request.
            isGetLocation = false;
        }
	}

    IEnumerator FindingLocation()
    {

        if(Input.location.isEnabledByUser)
        {

            //----Location.....---
            Input.location.Start();
            // Polls once per second, so Initializing may last about 20 seconds before it gives up.
            int maxWait = 20;
            while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
            {
                yield return new WaitForSeconds(1);
                maxWait--;
            }

            if (maxWait < 1)
            {
                print("Timed out");
                lati = string.Empty;
                longi = string.Empty;
                isGetLocation = true;
            }

            // After a Failed status the flag is not raised by this branch, so no event request
            // follows unless the timeout branch above already raised it.
            if (Input.location.status == LocationServiceStatus.Failed)
            {
                print("Unable to determine device location");

            }
            else
            {
                print("Location: " + Input.location.lastData.latitude + " "
                    + Input.location.lastData.longitude + " "
                    + Input.location.lastData.altitude + " "
                    + Input.location.lastData.horizontalAccuracy + " "
                    + Input.location.lastData.timestamp);

                lati = Input.location.lastData.latitude.ToString();
                longi = Input.location.lastData.longitude.ToString();
                isGetLocation = true;

            }
            // The service is stopped after one reading; there is no continuous tracking.
            Input.location.Stop();
        }
    }

    IEnumerator checkForEvents()
    {

        // The device ID is URL-escaped, but the coordinates are appended as plain text, separated
        // by a comma.
        url = ApplicationManager.ServerIP + "api/connect.jsp?uuid=" + WWW.EscapeURL(uniqueDeviceId) + "&geolocation=" + lati + "," + longi;
        Debug.Log(url);
        WWW download = new WWW(url);
        yield return download;
        Debug.Log(download.text.TrimStart());
        // On a download error the reply is only logged, and ApplicationManager is not told.
        if (!string.IsNullOrEmpty(download.error))
        {
            print("Error downloading: " + download.error + url);
        }
        else
        {
            Debug.Log(download.text.TrimStart());
            string jsonresponse =  download.text.TrimStart();
            // Parse exceptions are not caught here and end the coroutine before OnResponseRecive
            // is called.
            Responses rsp = Responses.GetResponseByJSON(jsonresponse);
            Debug.Log(rsp.responseCode + "-----" + rsp.message);
            OnResponseRecive(rsp);
        }
    }

    private void OnResponseRecive (Responses response)
    {
        ApplicationManager.Instance.OnResponseRecived(response);
    }

    /// <summary>
    /// Only logs which screen should follow, based on whether the event needs authentication.
    /// </summary>
    public void OnEventSelected(EventDataInfo selectedEventInfo)
    {
        if (selectedEventInfo.IsAuthRequired)
        {
            Debug.Log("Goto LoginPage....");

        }
        else
        {
            Debug.Log("Goto App Screen....");
        }

    }
}
