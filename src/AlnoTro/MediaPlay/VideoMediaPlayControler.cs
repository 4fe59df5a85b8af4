using DranoLia.GUI;
using System.IO;
using UnityEngine;

namespace AlnoTro.MediaPlay
{
    public class VideoMediaPlayControler : AbstractMediaPlayControler
    {
        private GameObject VideoScruberObject;
        private string videoPath = string.Empty;
        ArVideoPlayer videoMainPlayer;

        public override void Play()
        {
            Debug.Log("Starting DownLoad");
            // Create Video Object Here
            GameObject videoPlayerObject = Object.Instantiate(arAppContentManager.VideoPlayerObjectPrefab) as GameObject;
            // The player uses the same trackable it is parented under.
            videoPlayerObject.GetComponent<ArVideoPlayer>().trackableBehaviour = arAppContentManager.trackableBehaviour;
            videoPlayerObject.transform.parent = this.arAppContentManager.trackableBehaviour.transform;
            // Kept from the start, so a CleanUp before the download ends destroys the player
            videoMainPlayer = videoPlayerObject.GetComponent<ArVideoPlayer>();
            // Start Downloading
            DownLoadController.Instance.DownLoadMedia(mediaData as DownLoadableMediaData, delegate(WWW www)
            {
                // Destroyed by a CleanUp while downloading: nothing is left to play on
                if (videoMainPlayer == null)
                    return;
                // The scrubber and the AugmentationObject are set only once the download finishes.
                // Before that, VideoScruberObject is null.
                VideoScruberObject = Object.Instantiate(arAppContentManager.VideoScruberPrefab) as GameObject;
                VideoScruberObject.GetComponent<VideoScruberHandler>().Init(videoPlayerObject.GetComponent<ArVideoPlayer>());
                videoPlayerObject.GetComponent<ArVideoPlayer>().arAppContentManager = arAppContentManager;
                arAppContentManager.AugmentationObject = videoPlayerObject;
                Debug.Log("Media DownLoad is Finished Prepare to Paly");
                // BUffering Will Be Done On the File
                videoPath = DownLoadController.Instance.GetMediaPath((mediaData as DownLoadableMediaData).MediaName, eMediaTypes.VIDEO);

                // Add the Game Object to ArContentManger to showing Object
                arAppContentManager.isShowingVideoObject = true;
            
                // isShowingVideoObject must be set before ShowObject is called.
                arAppContentManager.ShowObject();
           

                // The URL is set last, after the object is shown. It points at the local file path
                // built by GetMediaPath.
                videoMainPlayer.SetUrl(videoPath, Vector2.zero);
            });
            Debug.Log("Video Is Not Implimented Now");
        }

        /// <summary>
        /// This assumes Play ran, because videoMainPlayer is set there. The player is stopped and
        /// its Cleanup runs before its GameObject is destroyed.
        /// </summary>
        public override void CleanUp()
        {
            Debug.Log("Doing Video Player Cleanup");
            // OnCleanup runs first, so the factory will not clean this controller up again.
            OnCleanup();

            // Clean Up Textures created for the augmentation
            videoMainPlayer.StopVideo();
            
            videoMainPlayer.Cleanup();
            GameObject.Destroy(videoMainPlayer.gameObject);
            arAppContentManager.AugmentationObject = arAppContentManager.emptyGameObject;
          
            GameObject.Destroy(VideoScruberObject);
           
        }

        public override void Replay()
        {
        }
    }
}
