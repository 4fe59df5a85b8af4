/*
 * Checks the example's utility components, most of them in the Tools scene of a TestApp and some
 * on bare GameObjects with no session. Components are reached by object name through Get, driven
 * with typed commands or direct calls, and read back from their own fields or from the screen
 * text. In the screen text a multi-line text has its lines joined by " | ". The URL test changes
 * the static server address and restores it in a finally block, so later tests see the original
 * value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AlnoTro;
using AlnoTroUI;
using DranoLia.Utility;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

namespace Tests
{
    public class ToolsTests
    {
        /// <summary>
        /// Player.Find looks the object up by name, so each component here is the one on the scene
        /// object of that name.
        /// </summary>
        static T Get<T>(string name) { return Player.Find(name).GetComponent<T>(); }

        [Fact]
        public void DebugLogShowsOneQueuedLineAFrameAndMovesWithArrowsAndDrag()
        {
            using (var app = new TestApp("Tools"))
            {
                GUIText text = Get<GUIText>("DebugLog");
                // Queued lines are added one per frame, so after a single frame only the first is
                // shown, after a leading newline.
                LogData.GetInstance().EnqueueLog("one");
                LogData.GetInstance().EnqueueLog("two");
                Player.Frame();
                Assert.Equal("\none", text.text);
                // By the time the screen command returns, the second queued line has been added
                // too.
                Assert.Contains("guitext DebugLog:  | one | two\n", app.Do("screen"));
                // Log appends to the current line and Logln starts a new one, giving "two+" and
                // then "three".
                DebugLogHnadler.Log("+");
                DebugLogHnadler.Logln("three");
                Assert.Equal("\none\ntwo+\nthree", text.text);
                // Log_Cl replaces the whole text.
                DebugLogHnadler.Log_Cl("fresh");
                Assert.Contains("guitext DebugLog: fresh", app.Screen);

                Transform t = text.transform;
                float y = t.position.y;
                // UpArrow raises the text by one frame's delta time; after DownArrow and a
                // 384-pixel drag it sits 0.5 above where it began.
                app.Do("key UpArrow");
                Assert.Equal(y + Player.DeltaTime, t.position.y, 4);
                app.Do("key DownArrow", "drag 384");
                Assert.Equal(y + 0.5f, t.position.y, 4);
            }
        }

        [Fact]
        public void ValletraDebugStartsWithStartDebugAndAddsLines()
        {
            using (var app = new TestApp("Tools"))
            {
                // The debug text starts as "Start Debug", and each Log adds a line below it.
                Assert.Contains("text DebugText: Start Debug\n", app.Screen);
                VALLETRA_Debug.Log("scanned");
                Assert.Contains("text DebugText: Start Debug | scanned\n", app.Screen);
            }
        }

        [Fact]
        public void TextPlaceWrapsOnSpaceAndBreaksWithoutSpaceEveryMaxPlusOne()
        {
            using (var app = new TestApp("Tools"))
            {
                // Space fills TextPlace with a sample sentence broken into lines at spaces.
                Assert.Contains("guitext TextPlace: Scan the murals | along the walk | to see more of | the city\n", app.Do("key Space"));
                // With no spaces the text is cut every max + 1 characters, so max 2 gives chunks
                // of 3 and leaves g on its own line.
                Get<TextPlaceSetting>("TextPlace").SetTextCharsWithoughtSpace("abcdefg", 2);
                Assert.Equal("abc\ndef\ng", Get<GUIText>("TextPlace").text);
            }
        }

        [Fact]
        public void TapCopiesTheCameraFrameListsDevicesAndSwitchesCamera()
        {
            using (var app = new TestApp("Tools"))
            {
                // Before any tap the camera plane shows the live webcam texture and the photo
                // plane shows nothing.
                Assert.Contains("renderer CameraPlane showing WebCamTexture\nrenderer PhotoPlane\n", app.Screen);
                // A tap copies the current frame into a 640 by 480 texture on the photo plane,
                // lists the devices and switches to the other camera; a second tap switches back.
                string screen = app.Do("tap");
                Assert.Contains("renderer PhotoPlane showing Texture2D 640x480\n", screen);
                Assert.Contains("text CameraList: Back Camera | Front Camera | Switching Camera to Front Camera\n", screen);
                Assert.Contains("Switching Camera to Back Camera", app.Do("tap"));
            }
        }

        [Fact]
        public void VideoPlayerTempPlaysPausesResumesAndStops()
        {
            using (var app = new TestApp("Tools"))
            {
                // The helper is a private field, read by reflection so the player's state can be
                // checked directly.
                var player = (VideoPlayerHelper)typeof(VIdeoPlayerTemp).GetField("videoPlayerHelper", BindingFlags.Instance | BindingFlags.NonPublic)
                    .GetValue(Get<VIdeoPlayerTemp>("VIdeoPlayerTemp"));
                app.Do("send VIdeoPlayerTemp StartVideoPlay " + Path.Combine(AppContext.BaseDirectory, "media", "clip.mp4"), "wait 1");
                Assert.Equal(VideoPlayerHelper.MediaState.PLAYING, player.GetStatus());
                app.Do("send VIdeoPlayerTemp PauseVideo");
                float paused = player.GetCurrentPosition();
                // After a second of play the paused position lies between 1 and 12 seconds.
                Assert.True(paused > 1 && paused < 12);
                app.Do("wait 2");
                Assert.Equal(VideoPlayerHelper.MediaState.PAUSED, player.GetStatus());
                // While paused the position does not move; Resume carries on from it and Stop
                // resets it to 0.
                Assert.Equal(paused, player.GetCurrentPosition());
                app.Do("send VIdeoPlayerTemp Resume");
                Assert.Equal(VideoPlayerHelper.MediaState.PLAYING, player.GetStatus());
                Assert.True(player.GetCurrentPosition() > paused);
                app.Do("send VIdeoPlayerTemp Stop");
                Assert.Equal(VideoPlayerHelper.MediaState.STOPPED, player.GetStatus());
                Assert.Equal(0, player.GetCurrentPosition());
            }
        }

        [Fact]
        public void ClickOnTheGuiTextureLogsAndCallsBack()
        {
            using (var app = new TestApp("Tools"))
            {
                var clicked = new List<string>();
                // The callback receives the clicked object, and a tap that misses the item must
                // not fire it.
                Get<MouseClickCallBack>("ClickableItem").callBack = sender => clicked.Add(sender.name);
                app.Do("tap");
                Assert.Empty(clicked);
                app.Do("click ClickableItem");
                Assert.Equal(new[] { "ClickableItem" }, clicked);
                // The click is also logged with the object's name.
                Assert.Contains("Selected Item  is ClickableItem", app.Log);
            }
        }

        [Fact]
        public void SetKeysGivesTheCloudRecoBehaviourItsKeys()
        {
            using (var app = new TestApp("Tools"))
            {
                CloudRecoBehaviour reco = Get<CloudRecoBehaviour>("CloudReco");
                // Both keys are already on the behaviour once the scene has loaded, with no
                // further call.
                Assert.Equal("YOUR_CLOUD_RECO_ACCESS_KEY", reco.AccessKey);
                Assert.Equal("YOUR_CLOUD_RECO_SECRET_KEY", reco.SecretKey);
            }
        }

        [Fact]
        public void ServiceUrlsFollowTheServerAndServerType()
        {
            // ServerIP is static, so it is saved here and restored in finally to keep other tests
            // on the original value.
            string saved = ApplicationManager.ServerIP;
            ApplicationManager.ServerIP = "http://host/vv/";
            try
            {
                var urls = new GameObject("Urls").AddComponent<ServicesURLsHandler>();
                // Each service URL is ServerIP followed by api/, the service name and .jsp.
                Assert.Equal(Array.ConvertAll(new[] { "connect", "auth", "reg", "mediaInfo", "save", "sendmsg" }, n => "http://host/vv/api/" + n + ".jsp"),
                    new[] { urls.GetConnectionURL(), urls.GetAuthonticationURL(), urls.GetRegistrationURL(),
                        urls.GetMediaInfoURL(), urls.GetSaveUserDataURL(), urls.GetSendNotificationURL() });
            }
            finally { ApplicationManager.ServerIP = saved; }
            string[] types = { "None", "live", "testing", "dev", "staging" };
            // The app server URL depends only on the server type: enum value i gives the i-th name
            // in types as the servertype query.
            for (int i = 0; i < types.Length; i++)
                Assert.Equal("http://dev.visionserver.example/virtualvision/api/serverapp.jsp?servertype=" + types[i], ServicesURLsHandler.GetAppServerUrl((eServerType)i));
        }

        [Fact]
        public void ResponseMessagesMapCodesAndRejectOthers()
        {
            string[] names = { "SUCCESS", "INVALID_CREDENTIALS", "INVALID_FIELD_VALUES", "DEVICE_REGISTERED_AND_CONNECTED", "FAILED", "INTERNAL_ERROR" };
            ServisesResponseMessage messages = ServisesResponseMessage.GetInstance();
            for (int i = 0; i < 6; i++)
            {
                // Codes 100 to 105 and indices 0 to 5 both map to the same six names, in order.
                Assert.Equal(names[i], messages[100 + i]);
                Assert.Equal(names[i], messages[i]);
            }
            // Anything outside those two ranges, including the neighbours -1, 6, 99 and 106,
            // throws.
            foreach (int code in new[] { -1, 6, 99, 106 })
                Assert.Throws<IndexOutOfRangeException>(() => messages[code]);
        }

        [Fact]
        public void PollResultsPutTheFirstTwoInTheFirstTextAndAppend()
        {
            var display = new GameObject("Results").AddComponent<PollResultDisplay>();
            display.resultText1 = new GameObject("R1").AddComponent<Text>();
            display.resultText2 = new GameObject("R2").AddComponent<Text>();
            var results = new List<PollResultData>();
            foreach (string q in new[] { "Q1", "Q2", "Q3" })
                results.Add(new PollResultData { question = q, a = "1", b = "2", c = "3", d = "4" });
            // With three results the first two go to resultText1 and the third to resultText2.
            display.ShowResult(results);
            // Each result is its question, the four options as lettered lines, then three
            // newlines.
            string block = "\nA - 1\nB - 2\nC - 3\nD - 4\n\n\n";
            Assert.Equal("Q1" + block + "Q2" + block, display.resultText1.text);
            Assert.Equal("Q3" + block, display.resultText2.text);
            // A second call adds to resultText1 instead of replacing it, so Q3 follows the first
            // two.
            display.ShowResult(results.GetRange(2, 1));
            Assert.Equal("Q1" + block + "Q2" + block + "Q3" + block, display.resultText1.text);
        }

        /// <summary>
        /// A word moves to a new line when adding it would pass max, and the return value is the
        /// line count. "aa bb" is exactly 5 and fits, so only "cc" moves. A word longer than max
        /// stays whole on its own line.
        /// </summary>
        [Theory]
        [InlineData("aa bb cc", 5, "aa bb\ncc", 2)]
        [InlineData("ab cd", 5, "ab cd", 1)]
        [InlineData("a verylongword b", 4, "a\nverylongword\nb", 3)]
        public void LineWiseWrapCountsLines(string data, int max, string wrapped, int lines)
        {
            Assert.Equal(lines, TextUtility.SetTextByCharCountLineWise(ref data, max));
            Assert.Equal(wrapped, data);
        }

        /// <summary>
        /// "NA" as the question, or "na", an empty string or null in an option, makes the survey
        /// invalid.
        /// </summary>
        [Theory]
        [InlineData("Q", "A", "B", "C", "D", true)]
        [InlineData("NA", "A", "B", "C", "D", false)]
        [InlineData("Q", "na", "B", "C", "D", false)]
        [InlineData("Q", "A", "", "C", "D", false)]
        [InlineData("Q", "A", "B", null, "D", false)]
        [InlineData("Q", "A", "B", "C", "Na", true)]
        public void SurveyIsValidOnlyWithQuestionAndFourOptions(string q, string o1, string o2, string o3, string o4, bool valid)
        {
            Assert.Equal(valid, new SurveyData { Question = q, Option1 = o1, Option2 = o2, Option3 = o3, Option4 = o4 }.IsVailid());
        }

        [Fact]
        public void ScreenDisablesAllButtonsOrTheFirstOfAName()
        {
            var screen = new GameObject("Screen").AddComponent<GUIScreen>();
            Button first = NewButton(screen, "Ok"), second = NewButton(screen, "Ok"), other = NewButton(screen, "Back");
            // Init gathers the buttons under the screen, so they must be children before it runs.
            screen.Init();
            screen.DisableAllButtons(true);
            Assert.False(first.interactable || second.interactable || other.interactable);
            screen.DisableAllButtons(false);
            // DisableButton disables the first button with the given button's name, so passing the
            // second "Ok" turns off the first one and leaves the second alone.
            screen.DisableButton(second, true);
            Assert.False(first.interactable);
            Assert.True(second.interactable && other.interactable);
        }

        static Button NewButton(GUIScreen screen, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(screen.transform, false);
            return go.AddComponent<Button>();
        }

        /// <summary>
        /// GetContainIndex gives 0 for the opening character, 1 for the closing one and -1 for any
        /// other; when both are the same, the opening match wins.
        /// </summary>
        [Theory]
        [InlineData('(', ')', '(', 0)]
        [InlineData('(', ')', ')', 1)]
        [InlineData('(', ')', 'x', -1)]
        [InlineData('"', '"', '"', 0)]
        public void PairGivesTheIndexOfTheMatchingEnd(char open, char close, char data, int index)
        {
            Assert.Equal(index, new Pair(open, close).GetContainIndex(data));
        }
    }
}
