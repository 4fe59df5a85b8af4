/*
 * Shows text with a link in an instantiated GUI prefab, filling it with the launch text, link and
 * title, and hides the AR screen's close button; CleanUp destroys the prefab instance and nothing
 * else.
 */
using UnityEngine;
using DranoLia.GUI;

namespace AlnoTro.MediaPlay
{
    public class TextWithHyperlinkMediaPlayControler : AbstractMediaPlayControler
    {
        GameObject textMediaObject;
        public override void Play()
        {
            textMediaObject = Object.Instantiate(GUIPrefabMapper.Instance.TextWithHyperLinkPrefab) as GameObject;
            // The launch data must be TextWithHyperLinkLaunchData; any other type gives null here.
            TextWithHyperLinkLaunchData _launchData = mediaData.launchData as TextWithHyperLinkLaunchData;
            textMediaObject.GetComponent<TextWithHyperLinkhandler>().Init(_launchData.Text, _launchData.URl, mediaData.Title);
            (ApplicationManager.Instance.GetCurrentScreenManager().mcurGUIItemsManager as AppArSCreenHandler).closeButton.SetActive(false);
        }

        public override void Replay()
        {
        }

        public override void CleanUp()
        {
            Object.Destroy(textMediaObject);
        }
    }
}
