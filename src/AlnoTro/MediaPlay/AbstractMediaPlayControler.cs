/*
 * Picks and sets up one playback controller per media item and keeps at most one live at a time.
 * GetMediaPlayer first calls CleanUp on the controller it handed out last. It then builds a
 * subclass chosen by the media type, fills in the media data and content manager, and remembers it
 * in a static field. Callers then call Play, and later Replay or CleanUp. Subclasses call
 * OnCleanup from their CleanUp to clear the remembered controller.
 */
using System;
using UnityEngine;
using DranoLia.GUI;


// Namespaces aare just for logical releationships
namespace AlnoTro.MediaPlay
{
    // This class is facade class to controlling playtime logic of media playback
    public abstract class AbstractMediaPlayControler : IMediaPlayControler
    {
        protected ArAppContentManager arAppContentManager;
        protected AbstractMediaData  mediaData;
        /// <summary>
        /// Shared by all subclasses; only OnCleanup and GetMediaPlayer change it.
        /// </summary>
        private static IMediaPlayControler prevMediaPlayControler;

        public abstract void Play();
        public abstract void Replay();
        public abstract void CleanUp();

        /// <summary>
        /// Subclasses that skip this call stay remembered, so the next GetMediaPlayer call runs
        /// their CleanUp again.
        /// </summary>
        protected void OnCleanup()
        {
            AbstractMediaPlayControler.prevMediaPlayControler = null;
            Debug.Log("Clenup In AbstractMediaPlayControler");
        }
        public static IMediaPlayControler GetMediaPlayer(AbstractMediaData mediaData, ArAppContentManager arContentManager)
        {
            if (prevMediaPlayControler != null)
            {
                prevMediaPlayControler.CleanUp();
            }
            AbstractMediaPlayControler mediaPlayController = null;
            // COMMENT, LIKE, POLL_RESULT and any type not listed leave the result null; the
            // previous controller is still cleaned up and the static field is then set to null.
            switch (mediaData.Type)
            {
                case eMediaTypes.AUDIO:
                    mediaPlayController = new AudioMediaPlayControler();
                    break;
                case eMediaTypes.COMMENT:
                    break;
                case eMediaTypes.HYPERLINK:
                    mediaPlayController = new HyperlinkMediaPlayControler();
                    break;
                case eMediaTypes.LIKE:
                    break;
                case eMediaTypes.POLL:
                    mediaPlayController = new PollMediaControler(); 
                    break;
                case eMediaTypes.POLL_RESULT:
                    break;
                case eMediaTypes.TEXT:
                    mediaPlayController = new TextMediaPlayCOntroler();
                    break;
                case eMediaTypes.TEXTWITHHYPERLINK:
                    mediaPlayController = new TextWithHyperlinkMediaPlayControler();
                    break;
                case eMediaTypes.Unity3DObject:
                    mediaPlayController = new UnityObjectMediaControler();
                    break;
                case eMediaTypes.Unity3DObjectAndroid:
                    mediaPlayController = new UnityObjectMediaControler();
                    break;
                case eMediaTypes.VIDEO:
                    mediaPlayController = new VideoMediaPlayControler();
                    break;
            }
            if (mediaPlayController != null)
            {
                mediaPlayController.mediaData = mediaData;
                mediaPlayController.arAppContentManager = arContentManager;
            }
            prevMediaPlayControler = mediaPlayController;


            return mediaPlayController;
        }
    }
}
