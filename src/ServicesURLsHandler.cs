using UnityEngine;

public class ServicesURLsHandler : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public string GetConnectionURL()
    {
        return string.Empty;
    }

    public string GetAuthonticationURL()
    {
        return string.Empty;
    }

    public string GetRegistrationURL()
    {
        return string.Empty;
    }

    public string GetMediaInfoURL()
    {
        return string.Empty;
    }

    public string GetSaveUserDataURL()
    {
        return string.Empty;
    }

    public string GetSendNotificationURL()
    {
        return string.Empty;
    }

    /// <summary>
    /// The enum member name becomes the servertype query value, so renaming an eServerType member
    /// changes the request.
    /// </summary>
    public static string GetAppServerUrl(eServerType serveretype)
    {
        string ServerUrl = "http://dev.visionserver.example/virtualvision/api/serverapp.jsp?servertype=" + serveretype.ToString();
        return ServerUrl;
    }


}
