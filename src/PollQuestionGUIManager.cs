/*
 * Runs a four-question poll screen: Start pulls the launch data from the current
 * PollMediaControler and registers with it, and ChangeQuestion then fills and lays out the active
 * question whenever the entry animation ends or the user pages with the arrow buttons or keys.
 * Option taps toggle a 1-based answer into answerSubmited, one slot per question, and the submit
 * button is enabled only once every slot is non-zero. Submitting sends all answers as JSON in one
 * request, then ShowResult fetches per-question counts one request after another and switches the
 * screen into result mode, where paging shows each question's counts instead of accepting answers.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

using AlnoTro;
using LitJson;
using DranoLia.Utility;
using AlnoTro.MediaPlay;

public class PollQuestionGUIManager : GUIItemsManager
{
    public GUIItemButton leftButton;
    public GUIItemButton rightButtton;
    public GUIItemButton submitButton;

    /// <summary>
    /// Invoked after each option tap with the tapped 1-based option number, also when that tap
    /// clears the stored answer.
    /// </summary>
    public OnOptionSelected optionSelectCallback;
    public QuestionSettingData screenSetting;
    public List<GUIToggleButton> Buttons;

    public List<GUIText> OptionsObjects;
    /// <summary>
    /// Count views, one per option in the order a to d; ShowAnswers turns them on and SetAnsCount
    /// fills them.
    /// </summary>
    public List<AnswerVewObjectData> AnserViewData;
    public GUIText QuestionHeadingObj;
    public GUIText QuestionObj;

    PollQuestionLaunchData questsionData;
    QuestionDataForPoll activeQuestion;
    /// <summary>
    /// 1-based number of the question on screen, kept in 1..4 by LeftClick and RightClick; subtract
    /// one to index answerSubmited, PollQuestions and pollResultData.
    /// </summary>
    int activeQuestionIndex = 1;
    /// <summary>
    /// One slot per question: 0 means unanswered, 1 to 4 the chosen option.
    /// </summary>
    [SerializeField]
    List<int> answerSubmited;
    PollMediaControler mediaPlayControler;

    public string tempJSON;
    /// <summary>
    /// Set by ShowAnswers; from then on the layout reserves at least two lines per option row and
    /// paging refreshes the counts.
    /// </summary>
    bool isAnswerShowing = false;
    /// <summary>
    /// Filled by ShowResult in question order, so entry i belongs to question i + 1.
    /// </summary>
    public List<PollResultData> pollResultData;



    // Use this for initialization
    void Start()
    {
        Debug.Log("Poll Question Init");
        Init();
        // Four zero slots match the four questions paged by LeftClick and RightClick and read by
        // GetPollData.
        answerSubmited = new List<int>();
        answerSubmited.Add(0);
        answerSubmited.Add(0);
        answerSubmited.Add(0);
        answerSubmited.Add(0);
        // The current media controller is expected to be a PollMediaControler; with any other type
        // the as-cast gives null.
        mediaPlayControler = ApplicationManager.Instance.arAppControler.GetCurrentMediaPlayCOntroler() as PollMediaControler;
        mediaPlayControler.RegisterPollGUIManager(this);

        questsionData = mediaPlayControler.GetLaunchData();
        // Paging starts on question 1, so only the right arrow is enabled, and submit waits until
        // all four answers are set.
        leftButton.setDisabled(true);
        rightButtton.setDisabled(false);
        submitButton.setDisabled(true);


    }

    /// <summary>
    /// Copies the question text and one option text per OptionsObjects entry, so Options needs at
    /// least that many entries; the text is written unwrapped and AlineQuestionANdAnswer wraps it
    /// afterwards.
    /// </summary>
    public void SetQuestionData(QuestionDataForPoll pollQuestionData)
    {
        activeQuestion = pollQuestionData;
        QuestionObj.text = pollQuestionData.Question;

        for (int i = 0; i < OptionsObjects.Count; i++)
        {
            OptionsObjects[i].text = pollQuestionData.Options[i].text;
        }
    }

    void Set_Y_Pos(GameObject obj, float yPos)
    {
        Vector3 pos = obj.transform.position;
        pos.y = yPos;
        obj.transform.position = pos;
    }

    /// <summary>
    /// Wraps the question and option texts to their character limits and stacks them downward from
    /// the heading using the returned line counts; each toggle button is placed half a line height
    /// below its option text.
    /// </summary>
    void AlineQuestionANdAnswer()
    {
        Vector3 pos = QuestionHeadingObj.transform.position - new Vector3(0, screenSetting.diff_BW_Heading_Question, 0);
        string quesitn = QuestionObj.guiText.text;
        int countQestion = TextUtility.SetTextByCharCountLineWise(ref quesitn, screenSetting.maxCharsForQuestion);
        QuestionObj.text = quesitn;
        QuestionObj.transform.position = new Vector3(QuestionObj.transform.position.x, pos.y,QuestionObj.transform.position.z);

        GUIText firstOption = OptionsObjects[0];
        string firstoptionStr = firstOption.text;
        int countA = TextUtility.SetTextByCharCountLineWise(ref firstoptionStr, screenSetting.maxCharsInOptions);
        OptionsObjects[0].text = firstoptionStr;

        // Example: question at y 0.8 wrapped to 2 lines, heightOfAnswer 0.05 and
        // diff_BW_Question_Ans 0.03 give 0.8 - (0.1 + 0.03) = 0.67, and the button goes to 0.645.
        float FirstOption_Ypos = QuestionObj.transform.position.y - ((countQestion * screenSetting.heightOfAnswer) + screenSetting.diff_BW_Question_Ans);
        Set_Y_Pos(OptionsObjects[0].gameObject, FirstOption_Ypos);
        Set_Y_Pos(Buttons[0].gameObject, FirstOption_Ypos - (screenSetting.heightOfAnswer/2));

        GUIText secondOption = OptionsObjects[1];
        string secondoptionStr = secondOption.text;
        int countB = TextUtility.SetTextByCharCountLineWise(ref secondoptionStr, screenSetting.maxCharsInOptions);
        OptionsObjects[1].text = secondoptionStr;

        // Same formula as the first option, so the second option gets the first option's y.
        float secondOption_Ypos = QuestionObj.transform.position.y - ((countQestion * screenSetting.heightOfAnswer) + screenSetting.diff_BW_Question_Ans);
        Set_Y_Pos(OptionsObjects[1].gameObject, secondOption_Ypos);
        Set_Y_Pos(Buttons[1].gameObject, secondOption_Ypos - (screenSetting.heightOfAnswer / 2));

        GUIText thirdOption = OptionsObjects[2];
        string thirdoptionStr = thirdOption.text;
        int countC = TextUtility.SetTextByCharCountLineWise(ref thirdoptionStr, screenSetting.maxCharsInOptions);
        OptionsObjects[2].text = thirdoptionStr;

       // The lower options are placed below the taller of the first two, measured from the first
       // option's y.
       int chrTofOption =  countA > countB ? countA : countB;

        // While results are shown, a one-line option row still reserves two line heights.
        if (isAnswerShowing && chrTofOption == 1)
        {
            chrTofOption = 2;
        }
        float thirdOption_Ypos = OptionsObjects[0].transform.position.y - ((chrTofOption * screenSetting.heightOfAnswer) + screenSetting.diff_Ans_Ans);
        Set_Y_Pos(OptionsObjects[2].gameObject, thirdOption_Ypos);
        Set_Y_Pos(Buttons[2].gameObject, thirdOption_Ypos - (screenSetting.heightOfAnswer / 2));

        GUIText fourOption = OptionsObjects[3];
        string fourMoptionStr = fourOption.text;
        int countD = TextUtility.SetTextByCharCountLineWise(ref fourMoptionStr, screenSetting.maxCharsInOptions);
        OptionsObjects[3].text = fourMoptionStr;

        // The fourth option uses the same line count as the third, measured from the second
        // option's y.
        int chrTofOption2 = countA > countB ? countA : countB;

        if (isAnswerShowing && chrTofOption2 == 1)
        {
            chrTofOption2 = 2;
        }
        float fourOption_Ypos = OptionsObjects[1].transform.position.y - ((chrTofOption2 * screenSetting.heightOfAnswer) + screenSetting.diff_Ans_Ans);
        Set_Y_Pos(OptionsObjects[3].gameObject, fourOption_Ypos);
        Set_Y_Pos(Buttons[3].gameObject,fourOption_Ypos - (screenSetting.heightOfAnswer/2));


    }


    /// <summary>
    /// Maps a toggle to its 1-based position in Buttons, the same numbering stored in
    /// answerSubmited; an item not in the list yields 0.
    /// </summary>
    public int GetSlectedOption(GUIToggleButton button)
    {
        for (int i = 0; i < Buttons.Count; i++)
        {
            if (button == Buttons[i])
            {
                return i + 1;
            }
        }
        return 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Arrow keys page like the on-screen arrows, but without the Settled check that
        // OnSelectedEvent applies.
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            LeftClick();
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            RightClick();
        }

    }

    /// <summary>
    /// Steps back one question, clamping at 1, reloads it and sets both arrows for the new
    /// position; in result mode it also shows that question's counts.
    /// </summary>
    void LeftClick()
    {

        activeQuestionIndex--;

        if (activeQuestionIndex < 1)
        {
            activeQuestionIndex = 1;
        }

        ChangeQuestion();

        if (activeQuestionIndex == 1)
        {
            rightButtton.setDisabled(false);
            leftButton.setDisabled(true);
        }
        else
        {
            rightButtton.setDisabled(false);
            leftButton.setDisabled(false);
        }
        if (isAnswerShowing)
        {
            SetAnsCount(pollResultData[activeQuestionIndex - 1]);
        }
    }

    /// <summary>
    /// Mirror of LeftClick: clamps at 4 and disables the right arrow on the last question.
    /// </summary>
    void RightClick()
    {
        activeQuestionIndex++;

        if (activeQuestionIndex > 4)
        {
            activeQuestionIndex = 4;
        }
        ChangeQuestion();

        if (activeQuestionIndex == 4)
        {
            leftButton.setDisabled(false);
            rightButtton.setDisabled(true);
        }
        else
        {
            rightButtton.setDisabled(false);
            leftButton.setDisabled(false);
        }

        if (isAnswerShowing)
        {
            SetAnsCount(pollResultData[activeQuestionIndex - 1]);
        }

    }

    /// <summary>
    /// Loads the question at activeQuestionIndex, lays it out, resets every toggle, then re-marks
    /// the stored answer. Example: answerSubmited[2] = 3 on question 3 gives previousSelectedIndex
    /// 2, so Buttons[2] is marked again.
    /// </summary>
    void ChangeQuestion()
    {

        activeQuestion = questsionData.PollQuestions[activeQuestionIndex - 1];
        SetQuestionData(activeQuestion);
        AlineQuestionANdAnswer();

        for (int i = 0; i < Buttons.Count; i++)
        {
            Buttons[i].SwichToState(GUIToggleButton.State.NORMAL, false);
        }
        int previousSelectedIndex = answerSubmited[activeQuestionIndex - 1] - 1;
        if (previousSelectedIndex >= 0)
        {
            GUIToggleButton previousSelectedButton = Buttons[previousSelectedIndex];
            previousSelectedButton.onNextButton(false);
        }

    }
    /// <summary>
    /// First point where a question is drawn; it uses questsionData loaded in Start.
    /// </summary>
    public override void OnEntryAnimationCompleted()
    {
        ChangeQuestion();
    }

    /// <summary>
    /// True only when every slot holds an option number, meaning all four questions are answered.
    /// </summary>
    bool IsAllOptionSelected()
    {
        foreach (int item in answerSubmited)
        {
            if (item <= 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// On selected event. The specified item on pressed in the GUI Screen
    /// </summary>
    /// <param name="item">Selected Object</param>
    public override void OnSelectedEvent(GUIItem item)
    {
        // Input is ignored until the manager's state is Settled.
        if (meState != eGUI_ITEMS_MANAGER_STATE.Settled)
        {
            return;
        }
        if (item.name == "Close")
        {
            mediaPlayControler.CloseSurvey();
            return;
        }
        else if (item.name == "LeftBt")
        {
            LeftClick();
            return;
        }
        else if (item.name == "RightBt")
        {
            RightClick();
            return;
        }
        else if (item.name == "EnterBT")
        {
            // Once results are shown, submitting again is blocked.
            if (isAnswerShowing)
            {
                return;
            }
            SubmitPoll();

            return;
        }
        // Any other item is handled as an option toggle; one not found in Buttons gives option 0.
        int option = GetSlectedOption(item as GUIToggleButton);

        Debug.Log("Selected Index = " + option);


        // Tapping the stored option again clears it: with 2 stored, tapping the second toggle sets
        // the slot to 0, while tapping another option replaces it.
        if (option != answerSubmited[activeQuestionIndex - 1])
        {
            answerSubmited[activeQuestionIndex - 1] = option;
        }
        else
        {
            answerSubmited[activeQuestionIndex - 1] = 0;
        }

        // check to enable/disable submit button
        submitButton.setDisabled(!IsAllOptionSelected());

        if (optionSelectCallback != null)
        {
            optionSelectCallback(option);
        }
        // All other toggles are reset so at most one looks selected; the tapped toggle keeps
        // whatever state it switched itself to.
        for (int i = 0; i < Buttons.Count; i++)
        {
            if ((i + 1) != option)
            {
                Buttons[i].SwichToState(GUIToggleButton.State.NORMAL, false);
            }
        }

    }

    /// <summary>
    /// Sends all answers in one request and starts fetching results from its response callback.
    /// </summary>
    void SubmitPoll()
    {
        WebResponseHandler.Instance.MakeWebRequest(GetPollSubmitURL(GetPollData()), (WWW www) =>
        {
            ShowResult();

        }, WebResponsePopupInfo.GetDefault());
    }

    /// <summary>
    /// Builds a JSON array with one pollid/answer object per question in order, e.g.
    /// [{"pollid":12,"answer":3},...], where answer is the 1-based option number.
    /// </summary>
    string GetPollData()
    {
        PollResulDataTemp[] allQuestionAndAnswer = new PollResulDataTemp[4];
        for (int i = 0; i < 4; i++)
        {
            allQuestionAndAnswer[i] = new PollResulDataTemp(questsionData.PollQuestions[i].QuestionID, answerSubmited[i]);
        }

        string jsonStr = JsonMapper.ToJson(allQuestionAndAnswer);
        return jsonStr;
    }

    /// <summary>
    /// Device id, event token and scan id are URL-escaped, and the poll JSON travels escaped in the
    /// userdata parameter.
    /// </summary>
    public string GetPollSubmitURL(string pollData)
    {
        SearchResponse.EventDataInfo eventData = ApplicationManager.Instance.GetCurrentRunningvent();
        string uniqueDeviceID = SystemInfo.deviceUniqueIdentifier;
        string url = ApplicationManager.ServerIP + "api/save.jsp?uuid=" + WWW.EscapeURL(uniqueDeviceID) + "&token=" + WWW.EscapeURL(eventData.Token) + "&targetid=" + WWW.EscapeURL(ApplicationManager.Instance.arAppControler.GetScanID())
            + "&type=6&userdata=" + WWW.EscapeURL(pollData);
        Debug.Log(url);
        return url;
    }

    /// <summary>
    /// Builds the result-report URL for one question id from the device id and the current event's
    /// token.
    /// </summary>
    string GetResultUrl(string questionId)
    {
        string uniqueDeviceID = SystemInfo.deviceUniqueIdentifier;
        SearchResponse.EventDataInfo eventData = ApplicationManager.Instance.GetCurrentRunningvent();
        string url = ApplicationManager.ServerIP + "api/pollreport.jsp?uuid=" +uniqueDeviceID+"&token="+eventData.Token+"&pollid="+questionId;
        return url;
    }

    /// <summary>
    /// Writes the counts a to d into the four count views in option order.
    /// </summary>
    void SetAnsCount(PollResultData resultForCurrentPoll)
    {
        AnserViewData[0].TextObject.text = resultForCurrentPoll.a;
        AnserViewData[1].TextObject.text = resultForCurrentPoll.b;
        AnserViewData[2].TextObject.text = resultForCurrentPoll.c;
        AnserViewData[3].TextObject.text = resultForCurrentPoll.d;
    }
    /// <summary>
    /// Switches to result mode: shows the count views, disables the toggle components, fills counts
    /// for the current question and relabels the heading. The flag is set before ChangeQuestion so
    /// the relayout already uses the two-line minimum.
    /// </summary>
    void ShowAnswers()
    {
        isAnswerShowing = true;
        Debug.Log(activeQuestionIndex);

        foreach (var item in AnserViewData)
        {
            item.BGObject.SetActive(true);
            item.TextObject.gameObject.SetActive(true);
        }
        foreach (var item in Buttons)
        {
            item.enabled = false;
        }

        SetAnsCount(pollResultData[activeQuestionIndex - 1]);

        QuestionHeadingObj.guiText.text = "POLL RESULT";
        ChangeQuestion();

    }
    /// <summary>
    /// Overwrites a question's four option texts with the result values a to d.
    /// </summary>
    void SetOptionsResultData(PollResultData data,QuestionDataForPoll question)
    {
        question.Options[0].text = data.a;
        question.Options[1].text = data.b;
        question.Options[2].text = data.c;
        question.Options[3].text = data.d;


    }


    /// <summary>
    /// Fetches results for the four questions one after another, each request started from the
    /// previous response callback, so entries arrive in question order; result mode starts only
    /// after the fourth. The list is recreated on every call.
    /// </summary>
    public void ShowResult()
    {

        pollResultData = new List<PollResultData>();

        WebResponseHandler.Instance.MakeWebRequest(GetResultUrl(questsionData.PollQuestions[0].QuestionID), (WWW www1) =>
        {

            pollResultData.Add(PollResultData.GetDataFromJson(www1.text, "Question 1"));

            WebResponseHandler.Instance.MakeWebRequest(GetResultUrl(questsionData.PollQuestions[1].QuestionID), (WWW www2) =>
            {
                pollResultData.Add(PollResultData.GetDataFromJson(www2.text, "Question 2"));

                WebResponseHandler.Instance.MakeWebRequest(GetResultUrl(questsionData.PollQuestions[2].QuestionID), (WWW www3) =>
                {
                    pollResultData.Add(PollResultData.GetDataFromJson(www3.text, "Question 3"));


                    WebResponseHandler.Instance.MakeWebRequest(GetResultUrl(questsionData.PollQuestions[3].QuestionID), (WWW www4) =>
                    {
                        pollResultData.Add(PollResultData.GetDataFromJson(www4.text, "Question 4"));
                        ShowAnswers();
                        Debug.Log("Show Result");

                    }, WebResponsePopupInfo.GetDefault());

                }, WebResponsePopupInfo.GetDefault());

            }, WebResponsePopupInfo.GetDefault());

        }, WebResponsePopupInfo.GetDefault());

    }
    public delegate void OnOptionSelected(int option);


    /// <summary>
    /// Serialized shape of one answer in GetPollData.
    /// </summary>
    class PollResulDataTemp
    {
        public int pollid;
        public int answer;

        public PollResulDataTemp(string id, int ans)
        {
            // A question id that is not an integer leaves pollid at 0.
            Int32.TryParse(id,out pollid);
            answer = ans;
        }

        public static string GetJsonStr(int pollid, int ans)
        {
            // The object initializer overwrites both fields set by the constructor.
            JsonData data = JsonMapper.ToJson(new PollResulDataTemp("", 1) { pollid = pollid, answer = ans });
            return data.ToString();
        }
    }

}
