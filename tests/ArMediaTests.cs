/*
 * Drives the app through its event list into AR scanning and checks how each scanned target's
 * media is fetched, parsed, shown, downloaded and closed, along with the controller factory, the
 * content manager's tracking and the media file paths. Most tests start from Scanning() and feed
 * text commands to TestApp.Do, which returns the screen as lines of kind, name and value; the
 * requests sent, the output lines and the log are read back from the app afterwards. A few tests
 * call the JSON parser or the factory directly, without a running app. State such as
 * ApplicationManager.Instance, DownLoadController.Instance and Player is reached statically, and
 * each test disposes its TestApp at the end.
 */
using System;
using System.IO;
using System.Linq;
using AlnoTro;
using AlnoTro.MediaPlay;
using UnityEngine;
using Vuforia;
using Xunit;

namespace Tests
{
    public class ArMediaTests
    {
        /// <summary>
        /// Builds an app that has picked the City Art Walk event and pressed enter, so the next
        /// command can scan a target without any login step.
        /// </summary>
        static TestApp Scanning()
        {
            var app = new TestApp();
            app.Do("click City Art Walk", "click EnterBT");
            return app;
        }

        /// <summary>
        /// Counts media-info requests for one target, so a value of 2 proves that a rescan asked
        /// the server again rather than reusing the first reply; Contains matches a substring, so a
        /// target id that is the prefix of another would also be counted.
        /// </summary>
        static int Asked(TestApp app, string target) { return app.Requests.Count(r => r.StartsWith("api/mediaInfo.jsp") && r.Contains("targetid=" + target)); }

        [Fact]
        public void ScanAsksMediaWithTheEventsTokenShowsFlaggedAddOnsAndRescansWhenNoMedia()
        {
            using (var app = Scanning())
            {
                // EMPTY1 has no media, so the new-scan popup shows at once; the following wait 3
                // lets that popup pass before the next scan is accepted.
                Assert.Contains("text PopupMessage: No Media Found, Starting New Scan", app.Do("scan EMPTY1"));
                string screen = app.Do("wait 3", "scan AUD1");
                // The token comes from the event now running and must sit directly before targetid
                // in the request's query.
                string token = ApplicationManager.Instance.GetCurrentRunningvent().Token;
                Assert.Contains(app.Requests, r => r.StartsWith("api/mediaInfo.jsp") && r.Contains("token=" + token + "&targetid=AUD1"));
                // Equal rather than Contains: the AUD1 screen must hold exactly the close, like,
                // like count, share and audio slider lines, so any extra add-on button makes this
                // fail.
                Assert.Equal("item CloseBT: X\nitem LikeBT: Like\nguitext LikeCount: 2\nitem ShareAssetBT: Share\nslider AudioSlider: 0.5 of 5.0\n", screen);
            }
        }

        [Fact]
        public void TextShowsTitleAndTextHidesCloseAndItsCloseReturnsToScanning()
        {
            using (var app = Scanning())
            {
                string screen = app.Do("scan TXT1");
                Assert.Contains("text TextHeading: Mural One\ntext TextBody: This mural was painted in 2015 by local artists.", screen);
                // Text media brings its own TextClose button, so the shared CloseBT must not be
                // shown.
                Assert.DoesNotContain("CloseBT", screen);
                screen = app.Do("click TextClose");
                Assert.Contains("text PopupMessage: Starting New Scan", screen);
                Assert.DoesNotContain("TextHeading", screen);
                app.Do("wait 3", "scan TXT1");
                // Two requests show that closing and rescanning the same target asks the server
                // again.
                Assert.Equal(2, Asked(app, "TXT1"));

                // Media for a new target cleans up the media still shown.
                ((ArAppContentManager)UnityEngine.Object.FindObjectOfType(typeof(ArAppContentManager))).TargetCreated("AUD1");
                screen = app.Do("wait 1");
                Assert.DoesNotContain("TextHeading", screen);
                Assert.Contains("slider AudioSlider", screen);
            }
        }

        [Fact]
        public void TextWithLinkOpensTheLinkWithHttpAdded()
        {
            using (var app = Scanning())
            {
                Assert.Contains("text LinkHeading: Artist Note\ntext LinkText: Read more about the artist online.", app.Do("scan TXL1"));
                Assert.DoesNotContain(app.Output, o => o.StartsWith("[open url]"));
                app.Do("click Click_Button");
                Assert.Contains("[open url] http://www.example.org/art", app.Output);
            }
        }

        [Fact]
        public void LinkOpensAtOnceAndCloseReturnsToScanning()
        {
            using (var app = Scanning())
            {
                // Plain link media opens its URL as soon as it is shown, yet still keeps a
                // CloseBT; closing and scanning again must ask the server a second time.
                Assert.Contains("item CloseBT: X", app.Do("scan LNK1"));
                Assert.Contains("[open url] http://www.example.org/visit", app.Output);
                app.Do("wait 3", "click CloseBT", "wait 3", "scan LNK1");
                Assert.Equal(2, Asked(app, "LNK1"));
            }
        }

        [Fact]
        public void AudioDownloadsWithTheBarIsSavedPlaysAndItsSliderFollowsAndSeeks()
        {
            using (var app = Scanning())
            {
                Assert.Contains("slider AudioSlider: 0.5 of 5.0", app.Do("scan AUD1"));
                Assert.Contains("Initialise The Loading Downloading Media", app.Log);
                // The saved name follows the GetMediaPath rule checked at the end of this class:
                // the base name plus the .mp3 extension used for audio.
                Assert.True(File.Exists(Path.Combine(app.DataPath, "song.mp3")));
                Assert.Contains(app.Output, o => o.StartsWith("[audio] AudioSlider plays"));
                // The slider reads elapsed of total seconds, so one waited second moves it forward
                // while the audio plays.
                Assert.Contains("slider AudioSlider: 2.0 of 5.0", app.Do("wait 1"));
                Assert.Contains("slider AudioSlider: 1.0 of 5.0", app.Do("slide AudioSlider 0.5"));
            }
        }

        [Fact]
        public void VideoPlaysOnTheTargetScrubsRestartsGoes2DWhenLostAndIsReusedFromTheDataFolder()
        {
            using (var app = Scanning())
            {
                Assert.Contains("renderer VideoPlayer on ImageTarget", app.Do("scan VID1"));
                Assert.Contains("slider VideoSlider: 4.5 of 12.0", app.Do("slide VideoSlider 4"));
                // While the scrubber is held down, a waited second must not move the slider, so it
                // stays at 4.5; VideoPlay then starts again from the beginning.
                Assert.Contains("slider VideoSlider: 4.5 of 12.0", app.Do("send VideoScruber OnPointerDownCallBack", "wait 1"));
                Assert.Contains("slider VideoSlider: 0.5 of 12.0", app.Do("click VideoPlay"));
                // Losing the target moves the video renderer to the 2D ScreenPlace, and finding it
                // again puts it back on ImageTarget.
                Assert.Contains("renderer VideoPlayer on ScreenPlace", app.Do("lost"));
                Assert.Contains("renderer VideoPlayer on ImageTarget", app.Do("found"));
                app.Do("click CloseBT", "wait 3", "scan VID1");
                Assert.Contains("renderer VideoPlayer on ImageTarget", app.Screen);
                // A single clip.mp4 request across two scans shows that the second scan reuses the
                // file saved in the data folder.
                Assert.Single(app.Requests, r => r.Contains("clip.mp4"));
            }
        }

        [Fact]
        public void AFailedDownloadShowsItsErrorAndMediaClosedBeforeItsDownloadEndsLeavesNothing()
        {
            using (var app = Scanning())
            {
                // OBJ2 and VID2 have failing downloads; after the error popup, Escape must leave
                // only the new-scan popup on the screen.
                foreach (string target in new[] { "OBJ2", "VID2" })
                {
                    Assert.Contains("text PopupMessage: DownLoading Error", app.Do("scan " + target));
                    Assert.Equal("text PopupMessage: Starting New Scan\n", app.Do("wait 3", "key Escape"));
                    app.Do("wait 3");
                }
                // Closed while its download runs (the media reply comes on the third frame): nothing
                // that the download brings later is shown.
                foreach (string target in new[] { "OBJ1", "VID1" })
                {
                    // CameraSees is called directly and only 0.1 seconds run, so Escape arrives
                    // while the download is still going.
                    Player.Find("ARCamera").GetComponent<CloudRecoBehaviour>().CameraSees(target);
                    Player.Run(0.1f);
                    Assert.Equal("text PopupMessage: Starting New Scan\n", app.Do("key Escape"));
                    app.Do("wait 3");
                }
                // No exception may be recorded, including any from downloads that finished after
                // their media was closed.
                Assert.Empty(Player.Exceptions);
            }
        }

        [Fact]
        public void ObjectIsPlacedOnTheTargetAtHalfScaleAndHiddenWhileLost()
        {
            using (var app = Scanning())
            {
                Assert.Contains("renderer Robot on ImageTarget", app.Do("scan OBJ1"));
                // Only the x scale is checked against the expected half scale.
                Assert.Equal(0.5f, Player.Find("Robot").transform.localScale.x);
                // Losing the target hides the object rather than moving it to 2D, unlike video.
                Assert.DoesNotContain("Robot", app.Do("lost"));
                Assert.Contains("renderer Robot on ImageTarget", app.Do("found"));
            }
        }

        [Fact]
        public void EscapeClosesMediaAndRescansThenFromScanningReturnsHome()
        {
            using (var app = Scanning())
            {
                app.Do("scan VID1");
                string screen = app.Do("key Escape");
                Assert.Equal("text PopupMessage: Starting New Scan\n", screen);
                app.Do("wait 3", "scan TXT1");
                Assert.Equal(1, Asked(app, "TXT1"));
                // From scanning, the first Escape only shows the new-scan popup; after its wait, a
                // second Escape returns to the list of events, which must show exactly both
                // events.
                Assert.Equal("text PopupMessage: Starting New Scan\n", app.Do("key Escape"));
                Assert.Equal("item City Art Walk: City Art Walk\nitem Tech Expo: Tech Expo\n", app.Do("wait 3", "key Escape"));
                Assert.Empty(Player.Exceptions);
            }
        }

        /// <summary>
        /// A media reply template: {0} becomes the numeric type and {1} adds extra add-on fields
        /// just before the closing brace of Data; Replace is used because string.Format would read
        /// the JSON braces as format items and throw.
        /// </summary>
        const string Data = "{\"type\":{0},\"title\":\"T\",\"description\":\"D\",\"mediaName\":\"m.bin\",\"lauchData\":{\"url\":\"/u\",\"text\":\"x\",\"link\":\"l\",\"questions\":[]}{1}}";

        static AbstractMediaData Parse(int type, string extra = "")
        {
            string json = Data.Replace("{0}", type.ToString()).Replace("{1}", extra);
            // Response Code 100 with a Data object is the success form; mediaData is what the test
            // inspects.
            return AbstractMediaResponse.GetMediaInfo("{\"Response Code\":\"100\",\"Message\":\"ok\",\"Data\":" + json + "}").mediaData;
        }

        [Fact]
        public void MediaJsonGivesTypesLaunchDataRemapsAndroid3DAndReadsEachAddOnOnItsOwn()
        {
            // Types 0, 4, 5 and 6 choose the launch data class and type 1 the media data class;
            // type 10 must come back with its Type changed to Unity3DObject and carrying
            // Unity3DObjectData.
            Assert.IsType<VideoLaunchdata>(Parse(0).launchData);
            Assert.IsType<DownLoadableMediaData>(Parse(1));
            Assert.IsType<TextWithHyperLinkLaunchData>(Parse(4).launchData);
            Assert.IsType<HyperLinkLaunchData>(Parse(5).launchData);
            Assert.IsType<PollQuestionLaunchData>(Parse(6).launchData);
            AbstractMediaData android = Parse(10);
            Assert.Equal(eMediaTypes.Unity3DObject, android.Type);
            Assert.IsType<Unity3DObjectData>(android.launchData);

            // With no add-on fields, the like count reads -1, comments and survey stay null, and
            // every share, pin-up and download flag stays off.
            AddOnsData none = Parse(3).DataAddOns;
            Assert.Equal(-1, none.NoOfLikes);
            Assert.Null(none.CommentsData);
            Assert.Null(none.SurveyQuestionData);
            Assert.False(none.IsShareAssets || none.IsShareExperence || none.IsPinup || none.IsDownload);

            // shareasset is given as the string yes and must still read as false, while comment
            // and survey set to true give an empty comment list and a survey with no question id.
            AddOnsData all = Parse(3, ",\"like\":true,\"nooflikes\":7,\"isliked\":true,\"comment\":true,\"survey\":true,\"shareasset\":\"yes\",\"shareexperience\":true,\"pinup\":true,\"download\":true").DataAddOns;
            Assert.Equal(7, all.NoOfLikes);
            Assert.True(all.IsUserLiked && all.IsShareExperence && all.IsPinup && all.IsDownload);
            Assert.False(all.IsShareAssets);
            Assert.Empty(all.CommentsData);
            Assert.Null(all.SurveyQuestionData.QuestionID);
            // A like count counts only when like is true: with like false, 7 is ignored and -1
            // stays.
            Assert.Equal(-1, Parse(3, ",\"like\":false,\"nooflikes\":7").DataAddOns.NoOfLikes);

            AbstractMediaResponse noMedia = AbstractMediaResponse.GetMediaInfo("{\"Response Code\":\"104\",\"Message\":\"No media found\"}");
            Assert.Equal("104", noMedia.ResponseCode);
            Assert.Null(noMedia.mediaData);
            // A success reply whose Data lacks mediaName is expected to throw rather than return
            // partial data.
            Assert.ThrowsAny<Exception>(() => AbstractMediaResponse.GetMediaInfo("{\"Response Code\":\"100\",\"Message\":\"m\",\"Data\":{\"type\":1,\"title\":\"T\",\"description\":\"D\",\"lauchData\":{\"url\":\"/u\"}}}"));
        }

        [Theory]
        [InlineData(eMediaTypes.VIDEO, typeof(VideoMediaPlayControler))]
        [InlineData(eMediaTypes.AUDIO, typeof(AudioMediaPlayControler))]
        [InlineData(eMediaTypes.Unity3DObject, typeof(UnityObjectMediaControler))]
        [InlineData(eMediaTypes.Unity3DObjectAndroid, typeof(UnityObjectMediaControler))]
        [InlineData(eMediaTypes.TEXT, typeof(TextMediaPlayCOntroler))]
        [InlineData(eMediaTypes.TEXTWITHHYPERLINK, typeof(TextWithHyperlinkMediaPlayControler))]
        [InlineData(eMediaTypes.HYPERLINK, typeof(HyperlinkMediaPlayControler))]
        [InlineData(eMediaTypes.POLL, typeof(PollMediaControler))]
        [InlineData(eMediaTypes.COMMENT, null)]
        [InlineData(eMediaTypes.IMAGE, null)]
        public void EachMediaTypeGetsItsController(eMediaTypes type, Type controller)
        {
            // The factory chooses the controller by the data's Type alone, and COMMENT and IMAGE
            // have none.
            IMediaPlayControler player = AbstractMediaPlayControler.GetMediaPlayer(new TextMediaData { Type = type }, null);
            // This runs before the assert, so a failing row still leaves the factory cleared for
            // the next row.
            new Closed().CleanUp();
            Assert.Equal(controller, player == null ? null : player.GetType());
        }

        // Closing it clears the factory's previous controller, as after media the app has closed, so
        // the next request does not clean up a controller above, which was never played.
        sealed class Closed : AbstractMediaPlayControler
        {
            public override void Play() { }
            public override void Replay() { }
            public override void CleanUp() { OnCleanup(); }
        }

        [Fact]
        public void ContentManagerCountsOnlyDetectedAndTrackedAsFoundAndHidesOrMovesTo2DWhenLost()
        {
            using (var app = Scanning())
            {
                var content = (ArAppContentManager)UnityEngine.Object.FindObjectOfType(typeof(ArAppContentManager));
                // A child holding a Renderer under the trackable becomes the augmentation, so
                // showing, hiding and moving can be seen on it.
                GameObject media = new GameObject("Media");
                media.transform.SetParent(content.trackableBehaviour.transform, false);
                Renderer renderer = media.AddComponent<Renderer>();
                content.AugmentationObject = media;
                bool trackingAtLost = false;
                // The callback records IsTracking at the moment of loss, proving that the flag is
                // still true when TargetLostCallBack runs and cleared afterwards.
                content.TargetLostCallBack = () => trackingAtLost = content.IsTracking;

                content.OnTrackableStateChanged(TrackableBehaviour.Status.UNKNOWN, TrackableBehaviour.Status.DETECTED);
                Assert.True(content.IsTracking && media.activeSelf && renderer.enabled);
                // EXTENDED_TRACKED counts as lost, not found: tracking ends and the media is
                // hidden.
                content.OnTrackableStateChanged(TrackableBehaviour.Status.DETECTED, TrackableBehaviour.Status.EXTENDED_TRACKED);
                Assert.True(trackingAtLost);
                Assert.False(content.IsTracking || media.activeSelf);

                content.Show3DObject();
                content.OnTrackableStateChanged(TrackableBehaviour.Status.NOT_FOUND, TrackableBehaviour.Status.TRACKED);
                Assert.True(media.activeSelf && renderer.enabled);

                // With a video showing, a lost target moves the media to ScreenPlace and keeps it
                // visible instead of hiding it.
                content.isShowingVideoObject = true;
                content.OnTrackableStateChanged(TrackableBehaviour.Status.TRACKED, TrackableBehaviour.Status.NOT_FOUND);
                Assert.Equal("ScreenPlace", media.transform.parent.name);
                Assert.True(media.activeSelf && renderer.enabled);

                // After TargetDeleted, a found status puts the media back under ImageTarget.
                content.TargetDeleted();
                content.OnTrackableStateChanged(TrackableBehaviour.Status.NOT_FOUND, TrackableBehaviour.Status.TRACKED);
                Assert.Equal("ImageTarget", media.transform.parent.name);
            }
        }

        [Fact]
        public void MediaIsSavedInTheDataFolderUnderItsBaseNameWithTheTypesExtension()
        {
            using (var app = Scanning())
            {
                Func<string, eMediaTypes, string> path = DownLoadController.Instance.GetMediaPath;
                // The path keeps the part before the first dot and adds an extension by type:
                // song.wav becomes song.mp3 and clip.v2.mp4 becomes clip.mp4, while
                // Unity3DObjectAndroid and TEXT get no extension.
                Assert.Equal(app.DataPath + "/song.mp3", path("song.wav", eMediaTypes.AUDIO));
                Assert.Equal(app.DataPath + "/clip.mp4", path("clip.v2.mp4", eMediaTypes.VIDEO));
                Assert.Equal(app.DataPath + "/robot.unity3d", path("robot.unity3d", eMediaTypes.Unity3DObject));
                Assert.Equal(app.DataPath + "/robot", path("robot.unity3d", eMediaTypes.Unity3DObjectAndroid));
                Assert.Equal(app.DataPath + "/page", path("page.txt", eMediaTypes.TEXT));
            }
        }
    }
}
