using System.IO;
using UnityEngine;
using System.Collections;
using AlnoTro;

public class DownLoadController : MonoBehaviour
{
    private LoadingBarHandler.LoadingCallBack calllBackDownLoad;
    public delegate void DownLoadCallback(WWW  www);
    //  ========================Instance============================
    public static DownLoadController Instance;
    //=============================================================
    //================================= Private Methods ===============================
    // Use this for initialization
    void Start()
    {
        Instance = this;
        Debug.Log(Application.persistentDataPath);
    }
    // ======================= Public Methods ==========================
    public void DownLoadMedia(DownLoadableMediaData data, DownLoadCallback callback)
    {
        SearchResponse.ConfigFile _config = ApplicationManager.Instance.GetCurrentResponse().GetConfigOfEvent(ApplicationManager.Instance.GetCurrentRunningvent());
        // Media Url To construct Download Url
        string _mediaName = data.MediaName;
        string _Url = string.Empty;
        string mediaPath = string.Empty;

        
        eMediaTypes type = data.Type;
        AbstractLaunchData _launchData = data.launchData;
         switch (type)
        {
             case eMediaTypes.AUDIO:
                 {
                     mediaPath = (_launchData as AudioLaunchdata).Url;
                     Debug.Log("Media Path = " + mediaPath);
                 }
                 break;
             case eMediaTypes.VIDEO:
                 {
                     mediaPath = (_launchData as VideoLaunchdata).Url;
                 }
                 break;
             case eMediaTypes.Unity3DObject:
             case eMediaTypes.Unity3DObjectAndroid:
                 {
                     mediaPath = (_launchData as Unity3DObjectData).Url;
                 }
                 break;
         }
        mediaPath = mediaPath.Remove(0, 1);
        Debug.Log(mediaPath + " = Remove");
         mediaPath = WWW.EscapeURL(mediaPath);
         Debug.Log(mediaPath);
        _Url = _config.ServerUrl + "/" + mediaPath;
       Debug.Log(mediaPath);

        // Media Path To Save Downloaded File
        string _fullPath = GetMediaPath(_mediaName, type);
        Debug.Log(_fullPath);
        
        if (type == eMediaTypes.Unity3DObjectAndroid || type == eMediaTypes.Unity3DObject || type == eMediaTypes.AUDIO)
        {
            StartCoroutine(DownLoadMedia(_Url, _fullPath, callback));
            return;
        }
        // Plan
        // 1 Check Wether File is Already DownLoaded Or Not
        if (File.Exists(_fullPath))
        {
            Debug.Log("File Exit Path : " + _fullPath);
            // get From Local Device
            Debug.Log("Media Type = " + type);

            // No Need To Load Media Here Direclay Call Callback 
            if (type == eMediaTypes.VIDEO)
            {
                if(callback != null )
                    callback(null);
            }
            else
            {
                try
                {
                    StartCoroutine(GetMediaFromLocal(_fullPath, callback));
                }
                catch (System.Exception e)
                {
                    ServicesErrorPopupHandler.ShowPopup("Error", "Unable to Download", null);
                    File.Delete(GetPrefixOfFile() + _fullPath);
                    StartCoroutine(DownLoadMedia(_Url, _fullPath, callback));
                }
                
            }                
            
        }

        else // Download Process Here
        {
            Debug.Log("Start DownLoading URL = " + _Url);
            StartCoroutine(DownLoadMedia(_Url, _fullPath, callback));
        }
    }
    public string GetPrefixOfFile()
    {
        string path = string.Empty;
#if UNITY_EDITOR
       path = "file:///";
#else
        path = "jar:file://";

        Debug.Log("Prefix Is " + path);
#endif
        return path;
    }

    IEnumerator GetMediaFromLocal(string fullPath, DownLoadCallback callback)
    {
         fullPath = GetPrefixOfFile() +  fullPath;
        Debug.Log("Local Path = : "+ fullPath);
        WWW _www = new WWW(fullPath);
        Debug.Log(" Loading From Local Progress =  " + _www.progress);
        calllBackDownLoad = LoadingBarHandler.Instance.InitLoadingBar("Downloading Media", _www);
        yield return _www;
        if (callback != null)
            callback(_www);
    }

    IEnumerator DownLoadMedia(string url, string fullPath, DownLoadCallback callback)
    {
        WWW _www = new WWW(url);
        Debug.Log(" Loading From Local Progress =  " + _www.progress);
         calllBackDownLoad = LoadingBarHandler.Instance.InitLoadingBar("Downloading Media", _www);
        yield return _www;
        if (string.IsNullOrEmpty(_www.error))
        {
            File.WriteAllBytes(fullPath, _www.bytes);
            if (callback != null)
                callback(_www);
        
        }
        else
        {
            Debug.Log("Error : " + _www.error);
            ServicesErrorPopupHandler.ShowPopup("ERROR", "DownLoading Error", null);
        }

    }

    public string GetMediaPath(string fileNmae, eMediaTypes fileType)
    {
        string eventName = ApplicationManager.Instance.GetCurrentRunningvent().EventName;        
        string fullPath = Application.persistentDataPath + "/" + fileNmae.Split('.')[0] + GetExtentionOfMediaType(fileType);
        return fullPath;
    }
    string GetExtentionOfMediaType(eMediaTypes type)
    {
        string extention = string.Empty ;
        switch (type)
        {
            case eMediaTypes.AUDIO:                
                extention = ".mp3";
              break;
            case eMediaTypes.VIDEO:
              extention = ".mp4"; 
              break;
            case eMediaTypes.Unity3DObject:
              extention = ".unity3d"; 
              break;
        }
        return extention;
    }

}
