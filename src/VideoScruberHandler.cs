/*
 * Binds a UI slider to an ArVideoPlayer. Init links the two in both directions, and OnVideoStart
 * or a play button click set the slider maximum to the video length and turn on updates.
 * LateUpdate then copies the playback position into the slider while the video plays. Pressing the
 * slider pauses updates and playback, and releasing it resumes play from the slider position.
 */
using UnityEngine;
using UnityEngine.UI;


public class VideoScruberHandler : MonoBehaviour
{
	//Public variables
	[SerializeField]
	private Slider sliderReference;
	/// <summary>
	/// Null until Init runs, and every method checks it before touching the video.
	/// </summary>
	public ArVideoPlayer VideoPlayerScr;

	//private vars
	private bool isUpdate;
	
	// Update is called once per frame
	void LateUpdate () {
		if (VideoPlayerScr != null)
		{
			var state = VideoPlayerScr.VideoPlayer.GetStatus();
			// The slider follows the video only while it plays and isUpdate is set, so a drag in
			// progress is not overwritten.
			if (state == VideoPlayerHelper.MediaState.PLAYING && isUpdate)
			{
				sliderReference.value = VideoPlayerScr.VideoPlayer.GetCurrentPosition();
			}
		}
	}
	//Custom methods
	//--------------

	//Scruber methods
	//---------------
	public void Init(ArVideoPlayer arVideoPlayerScr)
	{
		VideoPlayerScr = arVideoPlayerScr;
		// The back-reference lets the player reach this scrubber.
		VideoPlayerScr.videoScruberSCr = this;
	}

	public void OnVideoStart()
	{
		sliderReference.maxValue = VideoPlayerScr.VideoPlayer.GetLength();
		isUpdate = true;
	}
	//CallBack Methods
	//---------------
	public void OnButtonClicked()
	{
		Debug.Log("Button Is Clicked");
		if (VideoPlayerScr != null && VideoPlayerScr.VideoPlayer.IsPlayableOnTexture())
		{
			VideoPlayerHelper.MediaState state = VideoPlayerScr.VideoPlayer.GetStatus();

			// Any of the four non-playing states starts playback from position 0 and resets the
			// slider range.
			if (state == VideoPlayerHelper.MediaState.PAUSED || state == VideoPlayerHelper.MediaState.READY ||
				state == VideoPlayerHelper.MediaState.STOPPED || state == VideoPlayerHelper.MediaState.NOT_READY)
			{
				VideoPlayerScr.VideoPlayer.Play(false, 0);
				// start the video and slider..
				sliderReference.maxValue = VideoPlayerScr.VideoPlayer.GetLength();
				Debug.Log("Slider max value is : " + sliderReference.maxValue);
				isUpdate = true;
			}
		}
	}

	public void OnPointerDownCallBack()
	{
		Debug.Log("Pointer Enter");
		// Updates are turned off before pausing, so LateUpdate stops moving the slider as soon as
		// the drag begins.
		isUpdate = false;
		if (VideoPlayerScr != null && VideoPlayerScr.VideoPlayer.IsPlayableOnTexture())
		{
			VideoPlayerHelper.MediaState state = VideoPlayerScr.VideoPlayer.GetStatus();

			if (state == VideoPlayerHelper.MediaState.PLAYING)
			{
				VideoPlayerScr.VideoPlayer.Pause();
			}
		}
	}

	public void OnPointerUpCallBack()
	{
		Debug.Log("Pointer Exit");
		if (VideoPlayerScr != null && VideoPlayerScr.VideoPlayer.IsPlayableOnTexture())
		{
			VideoPlayerHelper.MediaState state = VideoPlayerScr.VideoPlayer.GetStatus();

			if (state == VideoPlayerHelper.MediaState.PAUSED || state == VideoPlayerHelper.MediaState.READY ||
				state == VideoPlayerHelper.MediaState.STOPPED || state == VideoPlayerHelper.MediaState.NOT_READY)
			{
				// Playback resumes at the slider value, which uses the same units as GetLength
				// because that set the maximum.
				VideoPlayerScr.VideoPlayer.Play(false,sliderReference.value);
				// start the video and slider..
			}
		}
		// Updates are turned back on even when no playable video is attached.
		isUpdate = true;
	}
}
