/*
 * Shows a heading and a text body over the AR screen. Start hides that screen's close button.
 * OnCloseMedia runs CloseCallBack and then asks the AR screen handler to close its text media
 * objects. Both rely on the current GUI items manager being an AppArSCreenHandler.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using AlnoTro;
using DranoLia.GUI;
public class TextMediaGUIHandler : MonoBehaviour {

    public Action CloseCallBack;
    public Text Heading;
    public Text TextValue;
    void Start() {
        AppArSCreenHandler handler = ApplicationManager.Instance.GetCurrentScreenManager().mcurGUIItemsManager
            as AppArSCreenHandler;
        // No null check here, unlike OnCloseMedia, so a different current manager throws at this
        // line.
        handler.closeButton.SetActive(false);

    }


    public void SetTextMediaValue(string header, string dataValue) {
        Heading.text = header;
        TextValue.text = dataValue;
    }

    public void OnCloseMedia() {
        // CloseCallBack runs before the AR handler tears down the text media objects.
        if (CloseCallBack != null)
            CloseCallBack();

        AppArSCreenHandler handler = ApplicationManager.Instance.GetCurrentScreenManager().mcurGUIItemsManager
            as AppArSCreenHandler;
        if (handler != null) {
            handler.CloseTextMediaObjects();
        }
        else {
            Debug.Log("Error");
        }
    }
}
