using UnityEngine;
using Vuforia;

/// <summary>
/// Plays a video file on the image target through the device's video player, and starts its scrubber
/// once the file is ready.
/// </summary>
public class ArVideoPlayer : MonoBehaviour {

	public VideoPlayerHelper VideoPlayer { get; private set; }
	public TrackableBehaviour trackableBehaviour;
	public ArAppContentManager arAppContentManager;
	public VideoScruberHandler videoScruberSCr;

	bool isStarted;

	void Awake ()
	{
		VideoPlayer = new VideoPlayerHelper ();
	}

	public void SetUrl (string path, Vector2 size)
	{
		VideoPlayer.SetFilename (path);
		VideoPlayer.Init ();
		VideoPlayer.Load (path, VideoPlayerHelper.MediaType.ON_TEXTURE, false, 0);
		isStarted = false;
	}

	void Update ()
	{
		if (!isStarted && VideoPlayer.GetStatus () == VideoPlayerHelper.MediaState.READY) {
			isStarted = true;
			videoScruberSCr.OnVideoStart ();
			VideoPlayer.Play (false, 0);
		}
	}

	public void StopVideo ()
	{
		VideoPlayer.Stop ();
	}

	public void Cleanup ()
	{
		VideoPlayer.Unload ();
		VideoPlayer.Deinit ();
	}
}
