/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class LoadingScreenHandler : MonoBehaviour {

    void Start () {
	
	}
	
	void Update ()
    {
	    
	}


}
