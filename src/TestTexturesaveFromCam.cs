using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This code is for Testing to Capture image from Camera
/// & Assign it to Plane, So that it can be streched as in Real time
/// also capture it via Touch.  
/// </summary>





public class TestTextureSaveFromCam : MonoBehaviour {

    public WebCamTexture TextureWeb = null;
    public GameObject TargetPlaneForPhoto = null;
    public GameObject Target = null;

    int CameIndex = 0;
    public Text _text; 
    Texture2D photo;


    // Use this for initialization
	void Start () {
        TextureWeb = new WebCamTexture();
        Target.renderer.material.mainTexture = TextureWeb;
        TextureWeb.Play();
	}

    

	// Update is called once per frame
	void Update () {

        if (Input.GetMouseButtonDown(0))
        {
	        // Each click copies the current camera frame into a new texture, in place of the last
	        // photo, which is destroyed; Apply uploads the copied pixels.
	        Destroy(photo);
	        photo = new Texture2D(TextureWeb.width, TextureWeb.height);
	        photo.SetPixels(TextureWeb.GetPixels());	
	        photo.Apply();
	        TargetPlaneForPhoto.renderer.material.mainTexture = photo;

            OnSwitchCame();
        }
	}


    public void OnSwitchCame()
    {
        TextureWeb.Stop();
        _text.text = string.Empty;
        WebCamDevice[] devices = WebCamTexture.devices;
        foreach (WebCamDevice device in devices)
        {
            _text.text += device.name + "\n"; 
        }


        CameIndex++;
        // Cycles through the devices: with two, the index goes 0, 1, 0. With no devices the modulo
        // throws DivideByZeroException.
        CameIndex = CameIndex % devices.Length;
        TextureWeb.deviceName = devices[CameIndex].name;
        TextureWeb.Play();
        _text.text += "Switching Camera to " + devices[CameIndex].name ;

        Debug.Log("Switching Camera to " + devices[CameIndex].name);

    }


}
