/*
 * Plays a downloaded audio clip through an instantiated player prefab, while an empty placeholder
 * object stands in as the AR augmentation. Play starts the download and the callback hands the
 * clip to the player; CleanUp destroys both objects and resets the augmentation.
 */
using UnityEngine;

namespace AlnoTro.MediaPlay
{
    public class AudioMediaPlayControler : AbstractMediaPlayControler
    {
        GameObject audioPlayerObj;
        AudioClip audioClip;
        GameObject dumyObjecy;
        AudioPlayerHandler audioPlayerScr;

        public override void Play()
        {
            Debug.Log("Init Audio Data");
            dumyObjecy = new GameObject("Not Requ");
            audioPlayerObj = Object.Instantiate(GUIPrefabMapper.Instance.AudioPlayerPrefab) as GameObject;
            audioPlayerScr = audioPlayerObj.GetComponent<AudioPlayerHandler>();
            arAppContentManager.AugmentationObject = dumyObjecy;
            DownLoadController.Instance.DownLoadMedia(mediaData as DownLoadableMediaData, delegate(WWW www)
            {
                Debug.Log("Loading Finished");
                if (www.audioClip == null)
                {
                    Debug.Log("Audio Clip Is Not Loading");
                }
                // A null clip is only logged, and is still stored and passed to the player.
                audioClip = www.audioClip;
                audioPlayerScr.PlayAudio(audioClip);
            });
        }

        public override void CleanUp()
        {
            Debug.Log("Closing Audio");
            if (dumyObjecy != null)
                GameObject.Destroy(dumyObjecy);
            if(audioPlayerObj != null)
                GameObject.Destroy(audioPlayerObj);
            OnCleanup();               
            arAppContentManager.AugmentationObject = arAppContentManager.emptyGameObject;
        }

        public override void Replay()
        {
            // Replays the clip stored by the download callback; before that callback runs it
            // passes null.
            audioPlayerScr.PlayAudio(audioClip);
        }
    }
}
