/*
 * Opens the hyperlink media text in the system browser; it has no replay and nothing to clean up.
 */
using UnityEngine;


namespace AlnoTro.MediaPlay
{
    public class HyperlinkMediaPlayControler : AbstractMediaPlayControler
    {
        public override void Play()
        {
            string url = (this.mediaData.launchData as HyperLinkLaunchData).Text;
            if (!url.Contains("http://") && !url.Contains("https://"))
            {
                url = "http://" + url;
            }
            Application.OpenURL(url);
            Debug.Log("Open URL" + (this.mediaData.launchData as HyperLinkLaunchData).Text);
        }

        public override void Replay()
        {
            Debug.Log("no Replay");
        }

        public override void CleanUp()
        {
        }
    }
}
