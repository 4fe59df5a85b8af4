/*
 * Keeps a slider and an AudioSource in step. PlayAudio sets the slider range to the clip length
 * and starts playback. LateUpdate copies the playback time into the slider unless the pointer is
 * over it. The pointer handlers seek the source to the slider's value.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AudioPlayerHandler : MonoBehaviour , IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
	public Slider mySlider;
	public AudioSource audioPlayer;
	public AudioClip audioClip;
    /// <summary>
    /// Set on pointer enter and cleared on exit, so LateUpdate does not overwrite the slider while
    /// the user moves it.
    /// </summary>
    private bool isDraging;

	void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
	{
		Debug.Log("Mouse Down");
		audioPlayer.time = mySlider.value;
		  Debug.Log(mySlider.value);
		  Debug.Log(audioPlayer.time); 
		audioPlayer.PlayScheduled(mySlider.value);
	}
	void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
	{
        isDraging = true;
		audioPlayer.Pause();
		audioPlayer.time = mySlider.value;
		  Debug.Log(mySlider.value);
		  Debug.Log(audioPlayer.time);
		audioPlayer.PlayScheduled(mySlider.value);
	}
	void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
	{
        isDraging = false;
        audioPlayer.time = mySlider.value;
		  Debug.Log(mySlider.value);
		  Debug.Log(audioPlayer.time);
		audioPlayer.PlayScheduled(mySlider.value);
	}

    // Use this for initialization
    void Start () {
	
	}

	public void PlayAudio(AudioClip clip)
	{
		audioPlayer.playOnAwake = false;
		audioClip = clip;
		mySlider.minValue = 0;
		// The slider runs in seconds: a 90-second clip gives a 0–90 range, so the slider value can
		// be assigned straight to audioPlayer.time.
		mySlider.maxValue = audioClip.length;
		audioPlayer.clip = audioClip;
		audioPlayer.Play();
	}

	// LateUpdate is called once per frame after normal Update
	void LateUpdate () {
		if (!isDraging)
		{
			mySlider.value = audioPlayer.time;
		}
	}
}
