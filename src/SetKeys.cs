using UnityEngine;
using Vuforia;
public class SetKeys : MonoBehaviour {

    private CloudRecoBehaviour crb = null;
	// Use this for initialization
    void Awake()
    {
        // Runs in Awake, before any Start; the scene must contain a CloudRecoBehaviour or this
        // throws.
        crb = (CloudRecoBehaviour)FindObjectOfType(typeof(CloudRecoBehaviour));

        crb.AccessKey = "YOUR_CLOUD_RECO_ACCESS_KEY";
        crb.SecretKey = "YOUR_CLOUD_RECO_SECRET_KEY";
    }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
