using UnityEngine;
using Vuforia;

/// <summary>
/// Hears the scene's cloud recognition: a result turns recognition off and hands the target id to
/// the content manager, which asks for its media.
/// </summary>
public class CloudRecoHandler : MonoBehaviour, ICloudRecoEventHandler {

	public CloudRecoBehaviour cloudRecoBehaviour;
	public ArAppContentManager contentManager;

	void Start ()
	{
		cloudRecoBehaviour.RegisterEventHandler (this);
	}

	public void OnNewSearchResult (TargetFinder.TargetSearchResult targetSearchResult)
	{
		cloudRecoBehaviour.CloudRecoEnabled = false;
		contentManager.TargetCreated (targetSearchResult.UniqueTargetId);
	}
}
