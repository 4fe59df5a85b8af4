/*
 * Shows queued service messages one at a time as a popup that scales in, stays for waitingTime
 * seconds or until a click, and scales out. ShowPopup enqueues and starts the display only when
 * idle; MoveToShow, ShowData and MoveBackToFinish then move currentTstate through MovingToShow,
 * ShowingMsg and GoingBack back to WaitingForMSG, and each finished popup pulls the next one from
 * the queue. Optional callbacks fire when a message is fully shown and when it has fully gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using AlnoTro;

public class ServicesErrorPopupHandler : MonoBehaviour {

    public enum PopupState
    {
        None,
        MovingToShow,
        ShowingMsg,
        GoingBack,
        WaitingForMSG
    }

    public Vector3 startScale, endScale;
    public Text HeadingLine;
    public Text MessageLine;
    /// <summary>
    /// Set in Start; the static ShowPopup overloads go through it, so they need Start to have run
    /// first.
    /// </summary>
    public static ServicesErrorPopupHandler Instance;

    Queue<ServicesResponsePopupData> popupDataQueue;
    ServicesResponsePopupData currentRunningPopupData;
    public float moveToSHowTime;
    public float waitingTime;
    public float moveBackTime;
    public GameObject popupBGObject;
    public GameObject popupBlackBG;
    public Image fadingBG;
    public Text FadingHederText;
    public Text FadingDiscriptionText;
    public PopupState currentTstate;

    float showTime = 0;

    // Use this for initialization
    void Start()
    {
        currentTstate = PopupState.WaitingForMSG;
        Instance = this;
        popupDataQueue = new Queue<ServicesResponsePopupData>();
    }

    /// <summary>
    /// The heading is later taken from the response code's name.
    /// </summary>
    public static void ShowPopup(eResponseCode responseCode, string msg, System.Action showingMsgCallBack = null, System.Action goingBackFinishCallBack = null)
    {
        ServicesResponsePopupData data = new ServicesResponsePopupData();
        data.responseCode = responseCode;
        data.message = msg;
        data.showingMsgCallBack = showingMsgCallBack;
        data.goingBackFinishCallBack = goingBackFinishCallBack;
        Instance.ShowPopup(data);
    }

    /// <summary>
    /// eResponseCode.None makes MoveToShow use the given heading instead of a code name.
    /// </summary>
    public static void ShowPopup(string heading, string msg, System.Action showingMsgCallBack = null, System.Action goingBackFinishCallBack = null)
    {
        ServicesResponsePopupData data = new ServicesResponsePopupData();
        data.responseCode = eResponseCode.None;
        data.Heading = heading;

        data.message = msg;
        data.showingMsgCallBack = showingMsgCallBack;
        data.goingBackFinishCallBack = goingBackFinishCallBack;
        Instance.ShowPopup(data);
    }

    /// <summary>
    /// While a popup is running the data only waits in the queue; MoveBackToFinish picks it up when
    /// the current one ends.
    /// </summary>
    public void ShowPopup(ServicesResponsePopupData data)
    {
        popupDataQueue.Enqueue(data);
        if (currentTstate == PopupState.WaitingForMSG)
        {
            MoveToShow();
        }
    }

    void MoveToShow()
    {
        currentRunningPopupData = popupDataQueue.Dequeue();
        if (currentRunningPopupData.responseCode != eResponseCode.None)
        {
            HeadingLine.text = currentRunningPopupData.responseCode.ToString();
            
        }
        else
        {
            HeadingLine.text = currentRunningPopupData.Heading;
        }
        MessageLine.text = currentRunningPopupData.message;
        currentTstate = PopupState.MovingToShow;
        gameObject.SetActive(true);
        popupBlackBG.SetActive(true);
        // ShowData runs from the scale-in completion callback, so the display timer in Update
        // starts only once the popup is fully open.
        Animations.Scale(popupBGObject, startScale, endScale, moveToSHowTime, 0, _EaseType.easeInOutQuad, 0, false, false, (object obj) =>
        {
            ShowData();

        });
    }

    void ShowData()
    {
        currentTstate = PopupState.ShowingMsg;
        if (currentRunningPopupData.showingMsgCallBack != null)
        {
            currentRunningPopupData.showingMsgCallBack();
        }
    }

    void MoveBackToFinish()
    {
        // Ignores a close request unless the message is fully shown, so it cannot start twice or
        // before opening.
        if(currentTstate != PopupState.ShowingMsg)
        {
            return;
        }
        currentTstate = PopupState.GoingBack;
        Animations.Scale(popupBGObject, endScale, startScale, moveBackTime, 0, _EaseType.easeInOutQuad, 0, false, false, (object obj) =>
        {
            // The state is reset before the callback so a ShowPopup issued from it starts right
            // away instead of only queueing.
            currentTstate = PopupState.WaitingForMSG;
            if (currentRunningPopupData.goingBackFinishCallBack != null)
            {
                currentRunningPopupData.goingBackFinishCallBack();
            }
            if (popupDataQueue.Count > 0)
            {
                MoveToShow();
            }
            else if (currentTstate == PopupState.WaitingForMSG)
            {
                // Hidden only if the finish callback did not show a popup of its own.
                popupBlackBG.SetActive(false);
                gameObject.SetActive(false);
            }

        });
    }
    // Update is called once per frame
    void Update() {
        // showTime accumulates only while a message is fully shown; a click or waitingTime seconds
        // starts the close, and the reset readies the timer for the next popup.
        if (currentTstate == PopupState.ShowingMsg)
        {
            showTime += Time.deltaTime;
            if (showTime >= waitingTime || Input.GetMouseButtonDown(0))
            {
                showTime = 0;
                MoveBackToFinish();                
            }
        }
    }

}
