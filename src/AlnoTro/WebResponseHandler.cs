/*
 * Runs GET requests through Unity's WWW in a coroutine and turns the server's JSON reply into
 * popups. MakeWebRequest starts GetReponseFromServer. That coroutine waits for the download, gives
 * the WWW object to the caller's callback, then calls OnResponse. OnResponse picks a popup from
 * the network error or the response code, filtered by the WebResponsePopupInfo flags. Instance is
 * assigned in Start, so static access works only once this component has started.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace AlnoTro
{
    public class ResponseData
    {
        public string ResponseCode;
        public string ResponseMsg;

        /// <summary>
        /// Needs "Response Code" and "Message" keys. Malformed JSON or a missing key throws, and
        /// OnResponse relies on that to reach its catch branch. This method never returns null.
        /// </summary>
        public static ResponseData TryGetByJSON(string json)
        {
            LitJson.JsonData jsonObj = LitJson.JsonMapper.ToObject(json);
            ResponseData responseData = new ResponseData()
            {
                ResponseCode = jsonObj["Response Code"].ToString(),
                ResponseMsg = jsonObj["Message"].ToString()
            };
            return responseData;
        }
    }

    /// <summary>
    /// These flags only decide which popups OnResponse may show. They do not change the request.
    /// </summary>
    public struct WebResponsePopupInfo
    {
        public bool IsNetworkErrorPopup;
        public bool IsResponseErrorPopup;
        public bool IsRequestSuccesPopup;
        public bool IsLoadingProblemFromLoacal;
        public bool IsLoadingProblemFromServer;

        /// <summary>
        /// Network and response-error popups are on and success popups are off.
        /// IsLoadingProblemFromLoacal is true and IsLoadingProblemFromServer is left false, so a
        /// reply that fails to parse shows no popup.
        /// </summary>
        public static WebResponsePopupInfo GetDefault()
        {
            WebResponsePopupInfo info = new WebResponsePopupInfo()
            {
                IsNetworkErrorPopup = true,
                IsResponseErrorPopup = true,
                IsRequestSuccesPopup = false,
                IsLoadingProblemFromLoacal = true
            };
            return info;
        }

        /// <summary>
        /// Every flag ends up false, so no network, error or success popup appears. Because both
        /// loading flags are false, a reply that cannot be parsed still shows the "Some Internal
        /// Error" popup.
        /// </summary>
        public static WebResponsePopupInfo GetNull()
        {
            WebResponsePopupInfo info = new WebResponsePopupInfo()
            {
                IsLoadingProblemFromLoacal = false
            };
            return info;
        }
    }

    public class WebResponseHandler : MonoBehaviour
    {
        WebResponseCallBack webResponseCallBack;
        WebResponsePopupInfo popupInfo;

        /// <summary>
        /// Static access point. It stays null until Start runs, and a later instance's Start
        /// replaces it.
        /// </summary>
        static public WebResponseHandler Instance;

        // Use this for initialization
        void Start()
        {
            Instance = this;
        }



        /// <summary>
        /// Returns at once. The coroutine belongs to this component and stops if its GameObject is
        /// deactivated or destroyed.
        /// </summary>
        public void MakeWebRequest(string url, WebResponseCallBack callBack, WebResponsePopupInfo info)
        {
            StartCoroutine(GetReponseFromServer(url, callBack, info));
        }

        public void OnResponse(WWW www, 
            WebResponsePopupInfo info,
            System.Action popupEntryCallBack = null, 
            System.Action popupExitCallBack = null)
        {
            if (!string.IsNullOrEmpty(www.error) && info.IsNetworkErrorPopup)
            {
                ServicesErrorPopupHandler.ShowPopup("NETWORK ERROR",
                    www.error,
                    popupEntryCallBack, popupExitCallBack);
            }
            else
            {
                try
                {
                    ResponseData responseData = ResponseData.TryGetByJSON(www.text);

                    if (responseData != null)
                    {
                        // Codes 101, 102, 104 and 105 are gated by IsResponseErrorPopup; 100 and
                        // 103 are gated by IsRequestSuccesPopup. Unknown codes show nothing.
                        switch (responseData.ResponseCode)
                        {
                            case "100":
                                if (info.IsRequestSuccesPopup)
                                {
                                    ServicesErrorPopupHandler.ShowPopup(
                                        eResponseCode.SUCCESS, 
                                        responseData.ResponseMsg,
                                        popupEntryCallBack, popupExitCallBack);
                                }
                                break;//----Success
                            case "101":
                                if (info.IsResponseErrorPopup)
                                {
                                    ServicesErrorPopupHandler.ShowPopup("Invalid Credentials", responseData.ResponseMsg, popupEntryCallBack, popupExitCallBack);
                                }
                                break;//----Failed

                            case "102":
                                if (info.IsResponseErrorPopup)
                                {
                                    ServicesErrorPopupHandler.ShowPopup("Invalid Field Values", responseData.ResponseMsg, popupEntryCallBack, popupExitCallBack);
                                }
                                break;//----Failed

                            case "103":
                                if (info.IsRequestSuccesPopup)
                                {
                                    // Code 103 is shown with an empty title and only the server's
                                    // message.
                                    ServicesErrorPopupHandler.ShowPopup(string.Empty, responseData.ResponseMsg, popupEntryCallBack, popupExitCallBack);
                                }
                                break;

                            case "104":
                                if (info.IsResponseErrorPopup)
                                {
                                    ServicesErrorPopupHandler.ShowPopup(eResponseCode.FAILED, responseData.ResponseMsg, popupEntryCallBack, popupExitCallBack);
                                }
                                break;//----Failed

                            case "105":
                                {
                                    if (info.IsResponseErrorPopup)
                                    {
                                        ServicesErrorPopupHandler.ShowPopup("ERROR", responseData.ResponseMsg, popupEntryCallBack, popupExitCallBack);
                                    }
                                }
                                break;//----Internal Error
                        }
                    }
                }
                catch
                {
                    // A parse failure produces a popup only when both loading-problem flags are
                    // false, as GetNull sets them.
                    if (!info.IsLoadingProblemFromLoacal && !info.IsLoadingProblemFromServer)
                        ServicesErrorPopupHandler.ShowPopup("ERROR", "Some Internal Error", popupEntryCallBack, popupExitCallBack);
                }
            }
        }


        /// <summary>
        /// The callback receives the WWW object before any popup logic runs, even when the request
        /// failed. The popups raised from here get no entry or exit callbacks.
        /// </summary>
        private IEnumerator GetReponseFromServer(string url, WebResponseCallBack callBack, WebResponsePopupInfo info )
        {
            WWW www = new WWW(url);
            yield return www;

            if (callBack != null)
                callBack(www);

            OnResponse(www, info);
        }

    }
}
