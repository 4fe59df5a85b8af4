/*
 * Declares playback controls: play, replay and clean up.
 */
namespace AlnoTro.MediaPlay {	
	public interface IMediaPlayControler {
		void Play();
		void Replay();
		void CleanUp();
	}
}
