/*
 * Shows the poll as a separate screen and serves that screen's GUI. Play stores the launch data
 * and the app controller, then loads the PollQuestions screen. The views read the data through
 * GetLaunchData, may register their GUI manager, and end with CloseSurvey or SubmitSurvey, which
 * both navigate back.
 */
using System.Collections.Generic;

namespace AlnoTro.MediaPlay
{
    public class PollMediaControler : AbstractMediaPlayControler
    {
        private PollQuestionGUIManager pollGuiManager;      // GUI Manager
        private PollQuestionLaunchData pollLaunchData;      // Launh Data Of Poll Question
        private ARAppControler arAppControler;              // instance of App Controler
        public void RegisterPollGUIManager(PollQuestionGUIManager pollGUI)
        {
            pollGuiManager = pollGUI;
        } 
        /// <summary>
        /// used by views
        /// </summary>
        /// <returns></returns>
        /// 
        public PollQuestionLaunchData GetLaunchData()
        {
            // Null until Play has run.
            return pollLaunchData;
        }

        public void CloseSurvey()
        {
            // Needs Play to have set arAppControler first.
            arAppControler.GoBack();
        }

        public void SubmitSurvey(Dictionary<string, int> answerData)
        {
            UnityEngine.Debug.Log("Submit Survry Is Not Implimented Till Now");
            arAppControler.GoBack();
            
        }

        public override void Play()
        {
            pollLaunchData = mediaData.launchData  as PollQuestionLaunchData;
            arAppControler = this.arAppContentManager.GetArAppControler();
            ScreenManager _curScreenManager = ApplicationManager.Instance.GetCurrentScreenManager();
            _curScreenManager.LoadScreen("PollQuestions");
        }

        public override void Replay()
        {
            UnityEngine.Debug.Log("No Replay");
        }

        /// <summary>
        /// Nothing is released here, and the static previous controller is not cleared.
        /// </summary>
        public override void CleanUp()
        {
        }
    }
}
