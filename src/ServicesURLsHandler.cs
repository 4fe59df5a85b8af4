/*
 * Builds endpoint URLs by appending fixed relative paths to ApplicationManager.ServerIP, so
 * ServerIP must end with a path separator.
 */
using UnityEngine;

public class ServicesURLsHandler : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public string GetConnectionURL()
    {
        return ApplicationManager.ServerIP + "api/connect.jsp";
    }

    public string GetAuthonticationURL()
    {
        return ApplicationManager.ServerIP + "api/auth.jsp";
    }

    public string GetRegistrationURL()
    {
        return ApplicationManager.ServerIP + "api/reg.jsp";
    }

    public string GetMediaInfoURL()
    {
        return ApplicationManager.ServerIP + "api/mediaInfo.jsp";
    }

    public string GetSaveUserDataURL()
    {
        return ApplicationManager.ServerIP + "api/save.jsp";
    }

    public string GetSendNotificationURL()
    {
        return ApplicationManager.ServerIP + "api/sendmsg.jsp";
    }

    /// <summary>
    /// Static, with a fixed host. The enum member's name becomes the servertype query value.
    /// </summary>
    public static string GetAppServerUrl(eServerType serveretype)
    {
        string ServerUrl = "http://dev.visionserver.example/virtualvision/api/serverapp.jsp?servertype=" + serveretype.ToString();
        return ServerUrl;
    }


}
