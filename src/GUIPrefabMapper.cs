/*
 * Keeps references to the GUI prefabs and makes them reachable through a static Instance that is
 * assigned in Start.
 */
using UnityEngine;

public class GUIPrefabMapper : MonoBehaviour {

    public static GUIPrefabMapper Instance;
	public GameObject textMediaGUIPrefab;
	public GameObject CommentSubScreenObjPrefab;
	public GameObject ShareAssetsObjPrefab;
	public GameObject ShareExperenceObjPrefab;
	public GameObject SurveySubScreenPrefab;
	public GameObject PollSubScreen;
	public GameObject TextWithHyperLinkPrefab;
	public GameObject AudioPlayerPrefab;
	// Use this for initialization
	void Start () {
        Instance = this;
	}
}
