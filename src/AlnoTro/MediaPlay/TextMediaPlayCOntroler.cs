/*
 * Shows the text media in an instantiated GUI prefab and hides the AR screen's close button while
 * it is up; CleanUp destroys only the prefab instance.
 */
using UnityEngine;
using DranoLia.GUI;

namespace AlnoTro.MediaPlay
{
    public class TextMediaPlayCOntroler : AbstractMediaPlayControler
    {
        GameObject textMediaObject;
        GameObject textObject;
        public override void Play()
        {
            textMediaObject = Object.Instantiate(GUIPrefabMapper.Instance.textMediaGUIPrefab) as GameObject;
            // Without the handler the prefab stays on screen with no title or text set.
            if (textMediaObject.GetComponent<TextMediaGUIHandler>() == null)
            {
                Debug.Log("hy Null");
            }
            else
            {
                textMediaObject.GetComponent<TextMediaGUIHandler>().SetTextMediaValue( mediaData.Title, (mediaData.launchData as TextLaunchData).Text);
            }
            
            // Assumes the current screen's GUI manager is an AppArSCreenHandler; otherwise the
            // cast gives null.
            DranoLia.GUI.AppArSCreenHandler _screenGuiManager =  ApplicationManager.Instance.GetCurrentScreenManager().mcurGUIItemsManager as AppArSCreenHandler;
            _screenGuiManager.closeButton.SetActive(false);
        }

        public override void Replay()
        {
            // No Replay Is Needed 
            Debug.Log("no Replay");
        }

        public override void CleanUp()
        {
            GameObject.Destroy(textMediaObject);
        }
    }
}
