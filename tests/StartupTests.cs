/*
 * End-to-end checks of the app's loading, event list, event detail, share and recommend flows, and
 * its popup queue, each run on a fresh TestApp whose stub server records every request. Tests
 * drive the app with typed commands through Do and assert on the text form of the screen, whose
 * lines read like "text Name: value" or "item Name: label". The Popup helper feeds a canned reply
 * body through a file URL into WebResponseHandler.OnResponse. It then reads back the heading and
 * message of the popup that call raises, and runs the clock long enough for that popup to leave
 * before the next call.
 */
using System.IO;
using AlnoTro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartupTests
    {
        [Fact]
        public void StartupLoadsWithTheSliderThenListsTheRegionsEvents()
        {
            using (var app = new TestApp())
            {
                // Startup logs the loading slider's value before anything else: 0, then steps of
                // 0.3 up to 0.9.
                Assert.Equal(new[] { "0", "0.3", "0.6", "0.9" }, app.Log.GetRange(0, 4));
                Assert.Contains("item City Art Walk: City Art Walk", app.Screen);
                Assert.Contains("item Tech Expo: Tech Expo", app.Screen);
                // The first request is a logoff and only then the connect, whose query ends with
                // the default coordinates TestApp passes in.
                Assert.StartsWith("api/logoff.jsp", app.Requests[0]);
                Assert.StartsWith("api/connect.jsp", app.Requests[1]);
                Assert.EndsWith("geolocation=12.9716,77.5946", app.Requests[1]);
            }
        }

        [Fact]
        public void StartupWithNoEventsOrNoConnectionShowsItsPopup()
        {
            // Coordinates 40, 10 get no events back, so the popup shows and no list item is drawn.
            using (var app = new TestApp(latitude: 40f, longitude: 10f))
            {
                Assert.Contains("text PopupMessage: No Event Found In This Region", app.Screen);
                Assert.DoesNotContain("item ", app.Screen);
            }
            // Offline, the app shows its popup without contacting the server at all, so the
            // request list stays empty.
            using (var app = new TestApp(offline: true))
            {
                Assert.Contains("text PopupMessage: Please Check Your Internet Connection", app.Screen);
                Assert.Empty(app.Requests);
            }
        }

        [Fact]
        public void ChoosingAnEventShowsItsDescriptionLogosAndFlaggedButtons()
        {
            using (var app = new TestApp())
            {
                // Do returns the screen after its last command, so each result here is the view
                // that command opened.
                string open = app.Do("click City Art Walk");
                Assert.Contains("text EventName: City Art Walk", open);
                Assert.Contains("text EventDescription: Scan the murals along the walk to see more.", open);
                Assert.Contains("text EventMessage: Welcome to the City Art Walk.", open);
                // The first logo is drawn into a fixed 138 by 69 rectangle at (10, 10).
                Assert.Contains("drawn logo1.png at (x:10, y:10, width:138, height:69)", open);
                Assert.Contains("drawn logo2.png", open);
                Assert.Contains("button Share_Button", open);
                Assert.Contains("button Recommend_Button", open);

                // Tech Expo's flags turn the share and recommend buttons off, so neither appears
                // after switching to it.
                string closed = app.Do("click BackBT", "click Tech Expo");
                Assert.Contains("text EventName: Tech Expo", closed);
                Assert.DoesNotContain("Share_Button", closed);
                Assert.DoesNotContain("Recommend_Button", closed);
                Assert.Contains("item City Art Walk", app.Do("click BackBT"));
            }
        }

        [Fact]
        public void ShareAndRecommendCheckTheNumberThenSendTheirNotification()
        {
            using (var app = new TestApp())
            {
                app.Do("click City Art Walk", "click Share_Button");
                // The number is checked in two steps: an empty field gives one error and a
                // five-digit number the other, while only the ten-digit one reaches the server.
                Assert.Contains("text ShareError: Enter Mobile num", app.Do("click Submit_Button"));
                Assert.Contains("text ShareError: Enter a valid Mobile no", app.Do("type ShareMobileField 98765", "click Submit_Button"));
                string sent = app.Do("type ShareMobileField 9876543210", "click Submit_Button");
                Assert.Contains("text PopupMessage: Message Sent", sent);
                Assert.DoesNotContain("ShareMobileField", sent);
                // Share sends notification type 1 with the number in the contact info, and
                // Recommend below sends type 2.
                Assert.Contains(app.Requests, r => r.StartsWith("api/sendmsg.jsp") && r.Contains("contactinfo=mobileno:9876543210&notificationtype=1&"));

                // Waiting 3 seconds, the span the popup test shows a popup holding and scaling
                // out, clears the Message Sent popup before the next click.
                app.Do("wait 3", "click Recommend_Button", "type RecommendMobileField 9123456780", "click Submit_Button");
                Assert.Contains(app.Requests, r => r.StartsWith("api/sendmsg.jsp") && r.Contains("contactinfo=mobileno:9123456780&notificationtype=2&"));
            }
        }

        [Fact]
        public void PopupsQueueAndEachScalesInHoldsUntilTimeOrTapAndScalesOut()
        {
            using (var app = new TestApp())
            {
                GameObject popup = Player.Find("PopupBG");
                // Two calls in a row queue up, and only the first shows until it ends.
                ServicesErrorPopupHandler.ShowPopup("First", "one");
                ServicesErrorPopupHandler.ShowPopup("Second", "two");
                // At 0.15 s the first popup is part way through scaling in, and by 0.45 s it is at
                // full size.
                Player.Run(0.15f);
                Assert.InRange(popup.transform.localScale.x, 0.1f, 0.9f);
                Player.Run(0.3f);
                Assert.Contains("text PopupHeading: First", app.Screen);
                Assert.Equal(1f, popup.transform.localScale.x);
                // A tap ends the current popup early and the queued one takes its place.
                app.Do("tap");
                Assert.Contains("text PopupHeading: Second", app.Screen);
                // Left alone, a popup is still up after 1.5 s and gone after 3 s, with nothing
                // left in the queue.
                app.Do("wait 1.5");
                Assert.Contains("text PopupHeading: Second", app.Screen);
                app.Do("wait 1.5");
                Assert.DoesNotContain("Popup", app.Screen);

                // A popup that a finish callback shows is seen, and the next one after it too.
                ServicesErrorPopupHandler.ShowPopup("First", "one", null, () => ServicesErrorPopupHandler.ShowPopup("Next", "two"));
                Assert.Contains("text PopupHeading: Next", app.Do("wait 3"));
                app.Do("tap");
                // After the callback chain ends, a new call still shows within half a second, so
                // the queue keeps working.
                ServicesErrorPopupHandler.ShowPopup("Later", "three");
                Assert.Contains("text PopupHeading: Later", app.Do("wait 0.5"));
            }
        }

        [Fact]
        public void WebResponseHandlerPicksPopupsByCodeAndFlags()
        {
            using (var app = new TestApp())
            {
                // A success popup appears only when IsRequestSuccesPopup is set, and the default
                // info shows none for code 100.
                WebResponsePopupInfo success = WebResponsePopupInfo.GetDefault();
                success.IsRequestSuccesPopup = true;
                Assert.Equal("SUCCESS: ok", Popup(app, "{\"Response Code\":\"100\",\"Message\":\"ok\"}", success));
                Assert.Null(Popup(app, "{\"Response Code\":\"100\",\"Message\":\"ok\"}", WebResponsePopupInfo.GetDefault()));
                // Codes 101 and 104 each bring their own heading with the reply's message, while
                // GetNull suppresses the popup for 102.
                Assert.Equal("Invalid Credentials: bad", Popup(app, "{\"Response Code\":\"101\",\"Message\":\"bad\"}", WebResponsePopupInfo.GetDefault()));
                Assert.Null(Popup(app, "{\"Response Code\":\"102\",\"Message\":\"bad\"}", WebResponsePopupInfo.GetNull()));
                Assert.Equal("FAILED: none", Popup(app, "{\"Response Code\":\"104\",\"Message\":\"none\"}", WebResponsePopupInfo.GetDefault()));
                Assert.Null(Popup(app, "{\"Response Code\":\"999\",\"Message\":\"?\"}", success));
                // A body that is not JSON shows nothing with the default info but an internal
                // error with GetNull.
                Assert.Null(Popup(app, "not json", WebResponsePopupInfo.GetDefault()));
                Assert.Equal("ERROR: Some Internal Error", Popup(app, "not json", WebResponsePopupInfo.GetNull()));
                // With the file missing the WWW request fails, which gives the network error
                // heading.
                Assert.StartsWith("NETWORK ERROR: ", Popup(app, null, WebResponsePopupInfo.GetDefault()));
            }
        }

        // The popup that OnResponse shows for a reply with this body (null: the request fails).
        static string Popup(TestApp app, string body, WebResponsePopupInfo info)
        {
            // Each call overwrites or deletes the same reply file, so a null body turns the
            // request into a failure.
            string path = Path.Combine(app.DataPath, "reply.json");
            if (body != null) File.WriteAllText(path, body);
            else File.Delete(path);
            var www = new WWW("file://" + path);
            while (!www.isDone) Player.Frame();
            WebResponseHandler.Instance.OnResponse(www, info);
            // After 0.5 s the popup has fully scaled in, so the screen is captured at that point.
            Player.Run(0.5f);
            string screen = app.Screen;
            // The further 2.5 s lets the popup finish so it does not carry into the next call.
            Player.Run(2.5f);
            int at = screen.IndexOf("text PopupHeading: ");
            // Without a heading line, the rest of the screen from the message line is returned, or
            // null when no popup is shown.
            if (at < 0) return screen.Contains("text PopupMessage: ") ? screen.Substring(screen.IndexOf("text PopupMessage: ")) : null;
            string[] lines = screen.Substring(at).Split('\n');
            // The message is taken from the line right after the heading, giving "Heading:
            // message".
            return lines[0].Substring("text PopupHeading: ".Length) + ": " + lines[1].Substring("text PopupMessage: ".Length);
        }
    }
}
