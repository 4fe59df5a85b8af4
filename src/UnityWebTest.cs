using UnityEngine;

/// <summary>
/// Component with no behaviour; attaching it changes nothing.
/// </summary>
public class UnityWebTest : MonoBehaviour {

    // Use this for initialization
	void Start () {

	}

}
