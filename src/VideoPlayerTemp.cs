/*
 * Plays a video file through a VideoPlayerHelper and keeps the last paused position so playback
 * can resume there.
 */
using UnityEngine;

public class VIdeoPlayerTemp : MonoBehaviour
{

    private VideoPlayerHelper videoPlayerHelper;

    /// <summary>
    /// Starts at zero, is updated only by PauseVideo, and is used by StartVideoPlay and Resume.
    /// </summary>
    float seekPosition;
    VideoPlayerHelper.MediaType playMod = VideoPlayerHelper.MediaType.ON_TEXTURE_FULLSCREEN;
    bool playOnTextureImediatley = true;


    void Start()
    {
        videoPlayerHelper = new VideoPlayerHelper();
    }


    public void StartVideoPlay(string videoPath)
    {
        videoPlayerHelper.SetFilename(videoPath);

        // Init must succeed before Load; on failure nothing is loaded or played.
        bool result = videoPlayerHelper.Init();
        if (!result)
        {
            Debug.Log("Video Player Init Problem");
            return;
        }

        videoPlayerHelper.Load(videoPath, playMod, playOnTextureImediatley, seekPosition);
        videoPlayerHelper.Play(true, seekPosition);
    }

    public void PauseVideo()
    {
        seekPosition = videoPlayerHelper.GetCurrentPosition();
        videoPlayerHelper.Pause();
    }

    public void Resume()
    {
        videoPlayerHelper.Play(true, seekPosition);
    }

    public void Stop()
    {
        videoPlayerHelper.Stop();
    }
}
