/*
 * Drives a single four-option survey question. After the entry animation it fetches the question
 * from survey.jsp for the current event and scanned target, fills the texts and stacks them by
 * wrapped line count. Option toggles act as a radio group and gate the submit button. EnterBT
 * sends the chosen option number to save.jsp, then CloseScreenCallBack runs, while CancleBT only
 * closes. Both requests go through GetServerResponse, which hands the finished WWW to a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AlnoTro;
using LitJson;
using DranoLia.Utility;
public class SurveySubScreenGUIHandler : GUIItemsManager {
    /// <summary>
    /// Receives the 1-based option number, or 0 when the toggle is not in Buttons.
    /// </summary>
    public delegate void OnOptionSelected(int option);
    public OnOptionSelected optionSelectCallback;
    /// <summary>
    /// Stays -1 until a toggle is pressed.
    /// </summary>
    int optionSelected = -1;
    bool isDisabled = true;

    public QuestionSettingData screenSetting;


    public List<GUIToggleButton> Buttons;
    public List<GUIText> OptionsObjects;
    public GUIText QuestionHeadingObj;
    public GUIText QuestionObj;
    SurveyData surveyData;

    public Action CloseScreenCallBack;
    public GUIItemButton SubmitButtonScr;

    IEnumerator GetServerResponse(string url, ServerResponseCallBack callback) {

        WWW www = new WWW(url);
        yield return www;

        if (callback != null)
            callback(www);
    }


    private delegate void ServerResponseCallBack(WWW www);

    /// <summary>
    /// The answer text is appended without escaping. For example, pollid "7" with answer "3" gives
    /// "&amp;userdata=pollid:7,answer:3". The type value 12 is fixed.
    /// </summary>
    string GetSubmitURL(string poilId, string Ans) {

        AlnoTro.SearchResponse.EventDataInfo eventInfo = ApplicationManager.Instance.GetCurrentRunningvent();
        string myDeviceId = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        string targetID = ApplicationManager.Instance.arAppControler.GetScanID();
        string url = ApplicationManager.ServerIP
            + "api/save.jsp?"
            + "uuid=" + WWW.EscapeURL(myDeviceId)
            + "&token=" + WWW.EscapeURL(eventInfo.Token)
            + "&targetid=" + WWW.EscapeURL(targetID)
            + "&type=12"
            + "&userdata=pollid:" + poilId + ",answer:" + Ans;
        return url;
    }

    /// <summary>
    /// Needs a selected event, because eventInfo.Token is read from it, and a scan id from the AR
    /// controller.
    /// </summary>
    string GetSurveyURL() {
        AlnoTro.SearchResponse.EventDataInfo eventInfo = ApplicationManager.Instance.GetCurrentRunningvent();
        string myDeviceId = SystemInfo.deviceUniqueIdentifier;
        string targetID = ApplicationManager.Instance.arAppControler.GetScanID();
        string url = ApplicationManager.ServerIP
            + "api/survey.jsp?"
            + "uuid=" + WWW.EscapeURL(myDeviceId)
            + "&token=" + WWW.EscapeURL(eventInfo.Token)
            + "&targetid=" + WWW.EscapeURL(targetID);
        return url;
    }


    void Start() {
        Init();
        // Submit starts disabled until a toggle is switched on.
        SubmitButtonScr.setDisabled(true);
    }

    /// <summary>
    /// Expects at least four entries in OptionsObjects and calls the layout afterwards, so the
    /// wrapped line counts reflect the new texts.
    /// </summary>
    void SetServeyData(SurveyData data) {
        QuestionObj.text = data.Question;
        OptionsObjects[0].text = data.Option1;
        OptionsObjects[1].text = data.Option2;
        OptionsObjects[2].text = data.Option3;
        OptionsObjects[3].text = data.Option4;
        AlineQuestionANdAnswer();
    }

    void Set_Y_Pos(GameObject obj, float yPos){
        Vector3 pos = obj.transform.position;
        pos.y = yPos;
        obj.transform.position = pos;
    }


    /// <summary>
    /// Places the question a fixed gap below the heading and wraps it. row, the value returned by
    /// the wrap call, sets how far down options 1 and 2 start, side by side at the same height.
    /// Options 3 and 4 sit below them by the taller of rows 1 and 2. For example, question y 0.8,
    /// row 2, line height 0.03 and gap 0.05 put options 1 and 2 at 0.69; with row1 1 and row2 3,
    /// options 3 and 4 land at 0.69 - (0.09 + 0.05) = 0.55. Each button sits half an answer height
    /// below its text.
    /// </summary>
    void AlineQuestionANdAnswer(){
        Vector3 pos = (QuestionHeadingObj.transform.position -  new Vector3(0,screenSetting.diff_BW_Heading_Question,0));
        string tempText = QuestionObj.guiText.text;
        int row = TextUtility.SetTextByCharCountLineWise(ref tempText, screenSetting.maxCharsForQuestion);
        QuestionObj.text = tempText;
        QuestionObj.transform.position = new Vector3(QuestionObj.transform.position.x, pos.y ,QuestionObj.transform.position.z);

        GUIText obj1 = OptionsObjects[0];
        string texz1 =  obj1.text;
        int row1 = TextUtility.SetTextByCharCountLineWise(ref texz1, screenSetting.maxCharsInOptions);
        OptionsObjects[0].text = texz1;

        Set_Y_Pos(OptionsObjects[0].gameObject,
            QuestionObj.transform.position.y - ((row * screenSetting.heightOfQuestionDataLine) + screenSetting.diff_BW_Question_Ans));
        Set_Y_Pos(Buttons[0].gameObject,
            OptionsObjects[0].transform.position.y - (screenSetting.heightOfAnswer / 2));

        GUIText obj2 = OptionsObjects[1];
        string texz2 = obj2.text;
        int row2 = TextUtility.SetTextByCharCountLineWise(ref texz2, screenSetting.maxCharsInOptions);
        OptionsObjects[1].text = texz2;
        Set_Y_Pos(OptionsObjects[1].gameObject,
            QuestionObj.transform.position.y - ((row * screenSetting.heightOfQuestionDataLine) + screenSetting.diff_BW_Question_Ans));
        Set_Y_Pos(Buttons[1].gameObject,
            OptionsObjects[1].transform.position.y - (screenSetting.heightOfAnswer / 2));


        GUIText obj3 = OptionsObjects[2];
        string texz3 = obj3.text;
        int row3 = TextUtility.SetTextByCharCountLineWise(ref texz3, screenSetting.maxCharsInOptions);
        OptionsObjects[2].text = texz3;
        Set_Y_Pos(OptionsObjects[2].gameObject,
            OptionsObjects[0].transform.position.y - ( Math.Max(row1, row2)  * screenSetting.heightOfQuestionDataLine + screenSetting.diff_BW_Question_Ans));
        Set_Y_Pos(Buttons[2].gameObject,
            OptionsObjects[2].transform.position.y - (screenSetting.heightOfAnswer / 2));


        GUIText obj4 = OptionsObjects[3];
        string texz4 = obj4.text;
        int row4 = TextUtility.SetTextByCharCountLineWise(ref texz4, screenSetting.maxCharsInOptions);
        OptionsObjects[3].text = texz4;
        Set_Y_Pos(OptionsObjects[3].gameObject,
            (OptionsObjects[1].transform.position.y) - ( Math.Max(row1, row2) * screenSetting.heightOfQuestionDataLine + screenSetting.diff_BW_Question_Ans));
        Set_Y_Pos(Buttons[3].gameObject,
            OptionsObjects[3].transform.position.y - (screenSetting.heightOfAnswer / 2));
    }

    /// <summary>
    /// Returns the button's 1-based position in Buttons, or 0 if it is not in the list.
    /// </summary>
    public int GetSlectedOption(GUIToggleButton button) {
        for (int i = 0; i < Buttons.Count; i++) {
            if (button == Buttons[i]) {
                return (i + 1);
            }
        }
        return 0;
    }


    /// <summary>
    /// Fetches the question once the screen has settled in. The body is trimmed of leading
    /// whitespace before parsing, and only its "Data" object is mapped. On a request error nothing
    /// happens, and on a parse error the exception is only logged, so the texts keep their previous
    /// values.
    /// </summary>
    public override void OnEntryAnimationCompleted() {
        Debug.Log("Get Survey Data");
        StartCoroutine(GetServerResponse(GetSurveyURL(), new ServerResponseCallBack((WWW www) => {
            if (string.IsNullOrEmpty(www.error)) {
                try {
                    Debug.Log("Pinged URL = " + www.url);
                    Debug.Log("Data = " + www.text);
                    JsonData jsonRef = JsonMapper.ToObject(www.text.TrimStart());
                    Debug.Log(jsonRef["Data"].ToJson());

                     surveyData = SurveyData.GetObjectOfJSON(jsonRef["Data"].ToJson());

                    SetServeyData(surveyData);

                }
                catch (Exception e) {
                    Debug.Log("Error" + e.ToString());
                }
            }
        })));
    }


    public override void OnSelectedEvent(GUIItem item) {
        // Input is ignored while the manager is animating, meaning any state other than Settled.
        if (meState != eGUI_ITEMS_MANAGER_STATE.Settled)
            return;
        if (item.name == "EnterBT") {
            // Submit is enabled only once the fetch has filled surveyData.
            string QuestionID = surveyData.QuestionID;
            // The answer is sent as the option number in text form, for example "2".
            string Ans = "" + optionSelected;
            StartCoroutine(GetServerResponse(GetSubmitURL(QuestionID, Ans), new ServerResponseCallBack((WWW www) => {
                // The server reply is shown through WebResponseHandler with the success popup
                // enabled, and the screen then closes whatever the reply was.
                WebResponsePopupInfo info = WebResponsePopupInfo.GetDefault();
                info.IsRequestSuccesPopup = true;
                WebResponseHandler.Instance.OnResponse(www, info);
                if (CloseScreenCallBack != null) {
                    CloseScreenCallBack();
                }
            })));
        }
        else if (item.name == "CancleBT") {
            if (CloseScreenCallBack != null)
                CloseScreenCallBack();
        }
        else {
            // Any other item is taken to be an option toggle. Turning it off (selection index 0)
            // disables submit again, but optionSelected still holds that option. Without a fetched
            // question there is nothing to answer, so submit stays disabled.
            isDisabled = (item as GUIToggleButton).miCurrentSelectionIndex == 0 || surveyData == null;
            SubmitButtonScr.setDisabled(isDisabled);

            optionSelected = GetSlectedOption(item as GUIToggleButton);
            Debug.Log("Selected Index = " + optionSelected);
            if (optionSelectCallback != null) {
                optionSelectCallback(optionSelected);
            }
            // Radio behaviour: every toggle other than the selected one is forced back to state 0.
            for (int i = 0; i < Buttons.Count; i++) {
                if (i + 1 != optionSelected) {
                    Buttons[i].SwichToState(0);
                }
            }
        }
    }
}
