// The host's part of the engine: the poll screen and the AR add-on panels (comments, share asset,
// share experience, survey) of the "Application" scene, built in code with blank placeholder art.
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Returns a fresh object on each call, so the poll and the survey each hold their own
        /// layout and never share one instance.
        /// </summary>
        static QuestionSettingData QuestionLayout()
        {
            return new QuestionSettingData {
                heightOfQuestionHeading = 0.05f, diff_BW_Heading_Question = 0.08f, heightOfQuestionDataLine = 0.04f,
                maxCharsForQuestion = 40, diff_BW_Question_Ans = 0.06f, heightOfAnswer = 0.05f,
                maxCharsInOptions = 20, diff_Ans_Ans = 0.06f, diff_Ans_QuestionHeading = 0.05f
            };
        }

        // Four toggles with their option texts: options 1 and 2 share the first row, 3 and 4 the second.
        static void Options(GameObject parent, string prefix, List<GUIToggleButton> toggles, List<GUIText> texts)
        {
            // Makes exactly four options, named from 1 (Option1 to Option4 and OptionText1 to
            // OptionText4). PollQuestions relies on indices 0 to 3 existing.
            for (int i = 0; i < 4; i++)
            {
                // Even indices go to the left column (0.3) and odd ones to the right (0.7).
                float x = i % 2 == 0 ? 0.3f : 0.7f;
                // Each toggle sits 0.12 left of its text. For example, option 3 has its text at
                // 0.3 and its toggle at 0.18.
                toggles.Add(Item<GUIToggleButton>(parent, prefix + (i + 1), x - 0.12f, 0.5f, 0.06f, 0.06f));
                texts.Add(GText(parent, prefix + "Text" + (i + 1), x, 0.5f));
            }
        }

        /// <summary>
        /// Options must run before the loop below, because the loop reads OptionsObjects[0] to [3].
        /// </summary>
        static GameObject PollQuestions()
        {
            GameObject prefab = Prefab("PollQuestions");
            PollQuestionGUIManager poll = Add<PollQuestionGUIManager>(prefab);
            poll.screenSetting = QuestionLayout();
            poll.QuestionHeadingObj = GText(prefab, "QuestionHeading", 0.5f, 0.9f, "POLL");
            poll.QuestionObj = GText(prefab, "Question", 0.5f, 0.8f);
            poll.Buttons = new List<GUIToggleButton>();
            poll.OptionsObjects = new List<GUIText>();
            Options(prefab, "Option", poll.Buttons, poll.OptionsObjects);
            poll.AnserViewData = new List<AnswerVewObjectData>();
            // Each result count sits a line under its option text and moves with it; the layout
            // leaves that line free while the results show.
            for (int i = 0; i < 4; i++)
            {
                GameObject option = poll.OptionsObjects[i].gameObject;
                // A child of the option text, 0.05 below it, so it moves when the layout moves the
                // text.
                GUIText count = GText(option, "AnswerCount" + (i + 1), 0, -0.05f);
                // Hidden until results are shown. Session.Screen skips inactive objects, so it is
                // not listed before then.
                count.gameObject.SetActive(false);
                // The background is created inactive, like its count.
                poll.AnserViewData.Add(new AnswerVewObjectData { BGObject = Obj("AnswerBG" + (i + 1), option, false), TextObject = count });
            }
            poll.leftButton = Item<GUIItemButton>(prefab, "LeftBt", 0.1f, 0.1f, 0.1f, 0.08f, "<");
            poll.rightButtton = Item<GUIItemButton>(prefab, "RightBt", 0.9f, 0.1f, 0.1f, 0.08f, ">");
            poll.submitButton = Item<GUIItemButton>(prefab, "EnterBT", 0.5f, 0.1f, 0.2f, 0.08f, "Submit");
            Item<GUIItemButton>(prefab, "Close", 0.92f, 0.92f, 0.1f, 0.1f, "X");
            return prefab;
        }

        static GameObject CommentPanel()
        {
            GameObject prefab = Prefab("CommentPanel");
            CommentSubScreenGUIHandler panel = Add<CommentSubScreenGUIHandler>(prefab);
            panel.commentTextObject = Label(prefab, "CommentsText");
            panel.inputField = Field(prefab, "CommentInput");
            ObjectButton(prefab, "SubmitButton", panel, "OnClick");
            ObjectButton(prefab, "CancelButton", panel, "OnClick");
            panel.toggleButtonView = ObjectButton(prefab, "ViewAllButton", panel, "OnClick");
            ObjectButton(prefab, "hideAllButton", panel, "OnClick");
            ObjectButton(prefab, "CloseButton", panel, "OnClick");
            return prefab;
        }

        static GameObject ShareAssetPanel()
        {
            GameObject prefab = Prefab("ShareAssetPanel");
            ShareAssetsSubScreenGUIHandler panel = Add<ShareAssetsSubScreenGUIHandler>(prefab);
            panel.textObject = Field(prefab, "AssetEmailField").textComponent;
            ObjectButton(prefab, "SubmitButton", panel, "OnClick");
            ObjectButton(prefab, "CloseButton", panel, "OnClick");
            return prefab;
        }

        static GameObject ShareExperiencePanel()
        {
            GameObject prefab = Prefab("ShareExperiencePanel");
            ShareExperenceSubScreenHandler panel = Add<ShareExperenceSubScreenHandler>(prefab);
            panel.emailIdText = Field(prefab, "ExpEmailField").textComponent;
            panel.expText = Field(prefab, "ExpMessageField").textComponent;
            ObjectButton(prefab, "Button", panel, "OnClick");
            ObjectButton(prefab, "CloseButton", panel, "OnClick");
            return prefab;
        }

        static GameObject SurveyPanel()
        {
            GameObject prefab = Prefab("SurveyPanel");
            SurveySubScreenGUIHandler survey = Add<SurveySubScreenGUIHandler>(prefab);
            // Same layout values as the poll, so questions and options are spaced the same on both
            // screens.
            survey.screenSetting = QuestionLayout();
            survey.QuestionHeadingObj = GText(prefab, "SurveyHeading", 0.5f, 0.9f, "SURVEY");
            survey.QuestionObj = GText(prefab, "SurveyQuestion", 0.5f, 0.8f);
            survey.Buttons = new List<GUIToggleButton>();
            survey.OptionsObjects = new List<GUIText>();
            Options(prefab, "SurveyOption", survey.Buttons, survey.OptionsObjects);
            // Above the AR screen's add-on row, so a tap here is not also a tap on an add-on button.
            survey.SubmitButtonScr = Item<GUIItemButton>(prefab, "EnterBT", 0.4f, 0.35f, 0.2f, 0.08f, "Submit");
            Item<GUIItemButton>(prefab, "CancleBT", 0.7f, 0.35f, 0.2f, 0.08f, "Cancel");
            return prefab;
        }
    }
}
