/*
 * Carries one popup's response code or heading, its message text and the two optional callbacks
 * that ServicesErrorPopupHandler queues and runs.
 */
using System;

public struct ServicesResponsePopupData
{
    public eResponseCode responseCode;
    public string Heading;
    public string message;
    public Action showingMsgCallBack;
    public Action goingBackFinishCallBack;

    public string Message
    {
        get
        {
            return message;
        }
        set
        {
            message = value;
        }
    }
}
