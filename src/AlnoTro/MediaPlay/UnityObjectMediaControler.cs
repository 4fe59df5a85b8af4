/*
 * Downloads an asset bundle and places its main asset as a 3D model on the tracked target. Play
 * only starts the download. The callback instantiates the model, halves its scale, parents it to
 * the trackable and attaches a UnityObjectHideHandler that shows it only while tracking.
 * isCleanedUp lets a CleanUp that comes before the callback stop the model from being built.
 */
using UnityEngine;



namespace AlnoTro.MediaPlay
{
    public class UnityObjectMediaControler : AbstractMediaPlayControler
    {
        GameObject modelObject;
        AssetBundle assetsBundle;
		bool ishideObject;
        /// <summary>
        /// Set once by CleanUp and never reset, so a later Play on this instance downloads but
        /// builds nothing.
        /// </summary>
        bool isCleanedUp;

        UnityObjectHideHandler setActiveHandler;

            /// <summary>
            /// Initializing  Screen Based Uirtual Object 3D Object
            /// </summary>
        public override void Play()
        {
            Debug.Log("Initialise 3D Object");
            DownLoadController.Instance.DownLoadMedia(mediaData as DownLoadableMediaData, delegate(WWW www)
            {
                Debug.Log("3D Object Is Loaded");
                // Closed while downloading: the bundle is released and no model is made
                if (isCleanedUp)
                {
                    www.assetBundle.Unload(true);
                    return;
                }
                modelObject = Object.Instantiate(www.assetBundle.mainAsset) as GameObject;

                //Scale down the object
                modelObject.transform.localScale *= 0.5f;

                // Parenting makes the model follow the trackable's pose; a scale of (2, 2, 2) has
                // become (1, 1, 1) above.
                modelObject.transform.parent = arAppContentManager.trackableBehaviour.gameObject.transform;

                // Add Component
                setActiveHandler = modelObject.AddComponent<UnityObjectHideHandler>();

                // Evrything TO information set for COntenet
                // Do Not Change anything for use Once
                setActiveHandler.AgumentationObject = modelObject;
                setActiveHandler.CurrentMediaType = UnityObjectHideHandler.eMediaType.Object3D;
                setActiveHandler.arAppContentManager = this.arAppContentManager;
                // Kept so CleanUp can unload the bundle together with the objects loaded from it.
                assetsBundle = www.assetBundle;
            } );
        }

        public override void CleanUp()
        {
            isCleanedUp = true;
           GameObject.Destroy(modelObject);
			arAppContentManager.AugmentationObject = null;
            if (assetsBundle != null)
                assetsBundle.Unload(true);
            if (setActiveHandler != null)
            {
                GameObject.Destroy(setActiveHandler);
            }
                        
            arAppContentManager.AugmentationObject = arAppContentManager.emptyGameObject;
            Debug.Log("Doing CleanUp");
        }

        public override void Replay()
        {
            arAppContentManager.AugmentationObject = null;
        }
    }
}
