/*
 * Checks answering and results for poll media, and the AR screen's like, comment, share and survey
 * add-ons. Each flow test scans a target right after entering City Art Walk, then drives the app
 * with TestApp.Do and matches the requests sent by page name. Two tests call the JSON readers
 * PollResultData and SurveyData directly, with no app running.
 */
using System.Collections.Generic;
using System.Linq;
using AlnoTro;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The poll media and the AR screen's add-ons (likes, comments, sharing, survey).
    public class PollAddOnTests
    {
        /// <summary>
        /// The screen starts on the scanned target's media, so each test works from there.
        /// </summary>
        static TestApp Scanning(string target)
        {
            var app = new TestApp();
            app.Do("click City Art Walk", "click EnterBT", "scan " + target);
            return app;
        }

        static List<string> Sent(TestApp app, string page)
        {
            // The requests keep the order they were sent in, so Last is the newest and Single
            // asserts that exactly one went out.
            return app.Requests.Where(r => r.StartsWith("api/" + page)).ToList();
        }

        [Fact]
        public void PollAnswersFourQuestionsThenShowsEachQuestionsResults()
        {
            using (var app = Scanning("POL1"))
            {
                Assert.Contains("guitext Question: Which mural did you like most?", app.Screen);
                Assert.Contains("guitext OptionText4: Sea", app.Screen);
                // Left is disabled on the first question and right on the last, and submit stays
                // disabled until every question has an answer.
                Assert.Contains("item LeftBt: < (disabled)", app.Screen);
                // Clicks and arrow keys both move between questions: options 3, 1 and 4 answer the
                // first three questions, and option 2 later answers the fourth.
                app.Do("click Option3", "click RightBt", "click Option1", "key RightArrow", "click Option4", "click RightBt");
                Assert.Contains("guitext Question: How did you travel here?", app.Screen);
                Assert.Contains("item RightBt: > (disabled)", app.Screen);
                Assert.Contains("item EnterBT: Submit (disabled)", app.Screen);
                string screen = app.Do("click Option2", "click EnterBT");
                // The answers go as a JSON array of pollid and answer in the userdata of the type
                // 6 save, and each question then gets its own pollreport request.
                Assert.Equal("[{\"pollid\":31,\"answer\":3},{\"pollid\":32,\"answer\":1},{\"pollid\":33,\"answer\":4},{\"pollid\":34,\"answer\":2}]",
                    Sent(app, "save.jsp").Single(r => r.Contains("&type=6&")).Split("&userdata=")[1]);
                Assert.Equal(new[] { "31", "32", "33", "34" }, Sent(app, "pollreport.jsp").Select(r => r.Split("pollid=")[1]));
                Assert.Contains("guitext QuestionHeading: POLL RESULT", screen);
                Assert.Contains("guitext AnswerCount2: 1", screen);
                // The results open on the last question, so three LeftArrow presses return to the
                // first, whose counts come from its report.
                screen = app.Do("key LeftArrow", "key LeftArrow", "key LeftArrow");
                Assert.Contains("guitext Question: Which mural did you like most?", screen);
                Assert.Contains("guitext OptionText3: Forest\nguitext AnswerCount3: 1\n", screen);
                Assert.Contains("guitext AnswerCount1: 3", screen);
                screen = app.Do("click Close");
                Assert.Contains("text PopupMessage: Starting New Scan", screen);
                Assert.DoesNotContain("Question", screen);
                // A fresh scan after closing shows other media, so the poll left nothing on the
                // screen.
                Assert.Contains("text TextHeading: Mural One", app.Do("wait 3", "scan TXT1"));
            }
        }

        [Fact]
        public void LikeRaisesTheCountAndASecondTapUnlikes()
        {
            using (var app = Scanning("TXT1"))
            {
                Assert.Contains("guitext LikeCount: 5", app.Screen);
                // A like sends a type 9 save and raises the count from 5 to 6; the second tap
                // sends the same save with action=unlike and brings it back to 5.
                Assert.Contains("guitext LikeCount: 6", app.Do("click LikeBT"));
                Assert.EndsWith("&targetid=TXT1&type=9", Sent(app, "save.jsp").Last());
                Assert.Contains("guitext LikeCount: 5", app.Do("click LikeBT"));
                Assert.EndsWith("&type=9&action=unlike", Sent(app, "save.jsp").Last());
            }
        }

        [Fact]
        public void CommentsAreListedAndAPostedOneAppearsAtOnce()
        {
            using (var app = Scanning("TXT1"))
            {
                string screen = app.Do("click CommentBT");
                // Comments are joined with | separators: name, text, time, then a blank part
                // before the next name.
                Assert.Contains("text CommentsText: Name : Ravi | Lovely colours. | \t01-March-2024 10:15 AM |  | Name : Guest User", screen);
                app.Do("click SubmitButton");
                // An empty comment sends nothing.
                Assert.Empty(Sent(app, "save.jsp"));
                screen = app.Do("type CommentInput Great walk & art", "click SubmitButton");
                // The comment is sent as typed at the end of the query, so the & is not escaped.
                Assert.EndsWith("&targetid=TXT1&type=8&userdata=Great walk & art", Sent(app, "save.jsp").Single());
                // The posted comment appears at once at the end of the list under the guest name,
                // and the input is cleared.
                Assert.Contains("Worth the visit. | \t02-March-2024 04:40 PM |  | Name : Guest User | Great walk & art | \t", screen);
                Assert.Contains("field CommentInput: \n", screen);
                Assert.DoesNotContain("CommentsText", app.Do("click CancelButton"));
                Assert.Contains("Great walk & art", app.Do("click CommentBT"));
                Assert.DoesNotContain("CommentsText", app.Do("click CloseButton"));
            }
        }

        [Fact]
        public void ShareAssetSendsTheEmailShowsThePopupAndCloses()
        {
            using (var app = Scanning("AUD1"))
            {
                string screen = app.Do("click ShareAssetBT", "type AssetEmailField friend@example.com", "click SubmitButton");
                string sent = Sent(app, "sendmsg.jsp").Single();
                // Sharing an asset sends contacttype 0 with the email in contactinfo and
                // notificationtype 4, then shows a popup and closes the form.
                Assert.Contains("&targetid=AUD1&contacttype=0&contactinfo=emailid:friend@example.com&notificationtype=4", sent);
                Assert.Contains("text PopupMessage: Message Sent", screen);
                Assert.DoesNotContain("AssetEmailField", screen);
            }
        }

        [Fact]
        public void ShareExperienceSendsEmailAndMessageShowsThePopupAndCloses()
        {
            using (var app = Scanning("TXT1"))
            {
                string screen = app.Do("click ShareExpBT", "type ExpEmailField friend@example.com", "type ExpMessageField See this mural!", "click Button");
                string sent = Sent(app, "sendmsg.jsp").Single();
                Assert.Contains("&targetid=TXT1&contacttype=0&contactinfo=emailid:friend@example.com&", sent);
                // Sharing the experience sends the same contact fields, with the message last as
                // messageinfo.
                Assert.EndsWith("&messageinfo=See this mural!", sent);
                Assert.Contains("text PopupMessage: Message Sent", screen);
                Assert.DoesNotContain("ExpEmailField", screen);
            }
        }

        [Fact]
        public void SurveyFetchesItsQuestionAndSubmitsTheChosenOption()
        {
            using (var app = Scanning("TXT1"))
            {
                string screen = app.Do("click SurveyBT");
                // Opening the survey fetches its question exactly once.
                Assert.Single(Sent(app, "survey.jsp"));
                Assert.Contains("guitext SurveyQuestion: How did you hear about the walk?", screen);
                Assert.Contains("guitext SurveyOptionText4: Other", screen);
                Assert.Contains("item EnterBT: Submit (disabled)", screen);
                float row1 = Player.Find("SurveyOptionText1").transform.position.y, row2 = Player.Find("SurveyOptionText3").transform.position.y;
                // The question is laid out above the first row of options, and that row sits above
                // the one holding option 3.
                Assert.True(Player.Find("SurveyQuestion").transform.position.y > row1 && row1 > row2);
                screen = app.Do("click SurveyOption3", "click EnterBT");
                // The survey answer is saved as type 12, with the poll id and answer as
                // pollid:answer pairs.
                Assert.EndsWith("&targetid=TXT1&type=12&userdata=pollid:51,answer:3", Sent(app, "save.jsp").Single());
                Assert.Contains("text PopupMessage: Survey Submitted", screen);
                Assert.DoesNotContain("SurveyQuestion", screen);
                // After the popup passes, the survey can be opened again.
                Assert.Contains("SurveyQuestion", app.Do("wait 3", "click SurveyBT"));
                Assert.DoesNotContain("SurveyQuestion", app.Do("click CancleBT"));

                // With no question fetched, a chosen option leaves submit disabled.
                app.ServerDown();
                screen = app.Do("click SurveyBT", "click SurveyOption2", "click EnterBT");
                // The option is still checked, but submit stays disabled and no exception is
                // recorded.
                Assert.Contains(" [x]", screen);
                Assert.Contains("item EnterBT: Submit (disabled)", screen);
                Assert.Empty(Player.Exceptions);
            }
        }

        [Fact]
        public void PollResultDataReadsTheFourCountsAndKeepsWhatWasFilledOnAFault()
        {
            PollResultData full = PollResultData.GetDataFromJson(
                "{\"Response Code\":\"100\",\"Message\":\"Success\",\"Data\":{\"polldata\":{\"option_1\":\"3\",\"option_2\":\"1\",\"option_3\":\"0\",\"option_4\":\"2\"}}}", "Question 1");
            // A full reply fills the question passed in, the code, the message and the four counts
            // a to d in option order.
            Assert.Equal(new[] { "Question 1", "100", "Success", "3", "1", "0", "2" },
                new[] { full.question, full.responseCode, full.responseMSG, full.a, full.b, full.c, full.d });
            PollResultData failed = PollResultData.GetDataFromJson("{\"Response Code\":\"102\",\"Message\":\"Poll id required\"}", "Question 2");
            // A failure code keeps the question and the code but leaves the counts null, and text
            // that is not JSON keeps only the question.
            Assert.Equal(new[] { "Question 2", "102", null }, new[] { failed.question, failed.responseCode, failed.a });
            PollResultData broken = PollResultData.GetDataFromJson("not json", "Question 3");
            Assert.Equal(new[] { "Question 3", null }, new[] { broken.question, broken.responseCode });
        }

        [Fact]
        public void SurveyDataReadsQuestionOptionsAndPollId()
        {
            SurveyData data = SurveyData.GetObjectOfJSON(
                "{\"pollid\":\"51\",\"question\":\"Q?\",\"option_1\":\"A\",\"option_2\":\"B\",\"option_3\":\"NA\",\"option_4\":\"D\"}");
            Assert.Equal(new[] { "51", "Q?", "A", "B", "NA", "D" },
                new[] { data.QuestionID, data.Question, data.Option1, data.Option2, data.Option3, data.Option4 });
            // This reply, with NA as option 3, must read as not valid, and a reply without pollid
            // throws KeyNotFoundException.
            Assert.False(data.IsVailid());
            Assert.Throws<KeyNotFoundException>(() => SurveyData.GetObjectOfJSON("{\"question\":\"Q?\"}"));
        }

        [Fact]
        public void TogglesPickOneOptionAndSubmitWaitsForEveryAnswer()
        {
            using (var app = Scanning("POL1"))
            {
                // Options act as radio buttons: clicking 3 after 2 unchecks 2.
                string screen = app.Do("click Option2", "click Option3");
                Assert.Contains("item Option2 [ ]", screen);
                Assert.Contains("item Option3 [x]", screen);
                foreach (string step in new[] { "click RightBt", "click Option1", "click RightBt", "click Option1", "click RightBt", "click Option1" })
                    screen = app.Do(step);
                Assert.Contains("item EnterBT: Submit\n", screen);
                // Clicking the checked option unchecks it and leaves that question unanswered, so
                // submit is disabled and EnterBT sends nothing.
                screen = app.Do("click Option1");
                Assert.Contains("item Option1 [ ]", screen);
                Assert.Contains("item EnterBT: Submit (disabled)", screen);
                app.Do("click EnterBT");
                Assert.Empty(Sent(app, "save.jsp"));
                // Answering the fourth question and going back three keeps the first question's
                // earlier choice of 3.
                screen = app.Do("click Option4", "click LeftBt", "click LeftBt", "click LeftBt");
                Assert.Contains("item Option3 [x]", screen);
                Assert.Contains("item EnterBT: Submit\n", screen);
                app.Do("click EnterBT");
                Assert.EndsWith("\"answer\":3},{\"pollid\":32,\"answer\":1},{\"pollid\":33,\"answer\":1},{\"pollid\":34,\"answer\":4}]", Sent(app, "save.jsp").Single());

                app.Do("click Close", "wait 3", "scan TXT1", "click SurveyBT");
                // Survey options follow the same rule: one at a time, and unchecking the chosen
                // one disables submit again.
                screen = app.Do("click SurveyOption1", "click SurveyOption2");
                Assert.Contains("item SurveyOption1 [ ]", screen);
                Assert.Contains("item EnterBT: Submit\n", screen);
                Assert.Contains("item EnterBT: Submit (disabled)", app.Do("click SurveyOption2"));
            }
        }
    }
}
