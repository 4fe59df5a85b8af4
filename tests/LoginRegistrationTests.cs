/*
 * Checks login and registration for the Tech Expo event, which asks the user to sign in before
 * scanning, and the email pattern used by the registration screen. The flows run through
 * TestApp.Do commands and read back the screen, the request list and the log. Each request appears
 * as a path and query, followed for a POST by the word POST and its body. The last theory builds
 * the registration handler directly on a new GameObject.
 */
using UnityEngine;
using Vuforia;
using Xunit;

namespace Tests
{
    public class LoginRegistrationTests
    {
        [Fact]
        public void LoginOpensTheArScreenOnlyForTheRightPassword()
        {
            using (var app = new TestApp())
            {
                // Entering this event plays the click sound and shows the login form with a signup
                // button.
                string screen = app.Do("click Tech Expo", "click EnterBT");
                Assert.Contains("[audio] ApplicationManager plays click", app.Output);
                Assert.Contains("button Signup_Button", screen);

                // A wrong password keeps the form with the typed user id; the uuid and session id
                // travel in the query and the credentials in the POST body.
                screen = app.Do("type UserIdField asha", "type PasswordField wrong", "click Submit_Button");
                Assert.Contains("text PopupMessage: Invalid login id or password", screen);
                Assert.Contains("field UserIdField: asha", screen);
                Assert.Contains(app.Requests, r => r.StartsWith("api/auth.jsp?uuid=") && r.EndsWith("&sessionid=S200 POST loginid=asha&password=wrong"));

                Assert.Contains("field EmailId", app.Do("wait 3", "click Signup_Button"));
                // Cancel leaves signup for the login form, and Back returns to the event page.
                Assert.Contains("text EventName: Tech Expo", app.Do("click Cancel_Button", "click Back_Button"));

                // The right password closes the form and hands this event's keys to the camera's
                // cloud recognition; CameraSees needs both keys, so the scan that follows proves
                // they arrived.
                screen = app.Do("click EnterBT", "type UserIdField asha", "type PasswordField secret12", "click Submit_Button");
                Assert.DoesNotContain("UserIdField", screen);
                CloudRecoBehaviour reco = Player.Find("ARCamera").GetComponent<CloudRecoBehaviour>();
                Assert.Equal("acc1-access-key", reco.AccessKey);
                Assert.Equal("acc1-secret-key", reco.SecretKey);
                Assert.Contains("No Media Found, Starting New Scan", app.Do("scan EMPTY1"));
            }
        }

        [Fact]
        public void RegistrationSendsOnlyACleanFormThenTheNewUserLogsIn()
        {
            using (var app = new TestApp())
            {
                app.Do("click Tech Expo", "click EnterBT", "click Signup_Button");
                // An empty form fails on the all-fields message before any request is made.
                Assert.Contains("text RegistrationError: All fields manditory", app.Do("click Submit_Button"));

                // Every field is filled, but the email has no dot after the @, so the email error
                // shows and nothing is sent.
                string screen = app.Do("type Name Mira", "type EmailId mira@example", "type MobileNo 9123456780", "type City Pune",
                    "type UserId asha", "type Password pw1", "type ReEnterPassword pw1", "click Submit_Button");
                Assert.Contains("text RegistrationError: Enter a valid Email id", screen);
                Assert.DoesNotContain(app.Requests, r => r.StartsWith("api/reg.jsp"));

                screen = app.Do("type EmailId mira@example.org", "click Submit_Button");
                // With a valid email the form is sent and the server rejects the taken login id;
                // after the popup the form is still open.
                Assert.Contains("text PopupMessage: Login id already exists", screen);
                Assert.Contains("field EmailId", app.Do("wait 3"));

                // A password changed after its confirmation no longer matches it.
                screen = app.Do("type UserId mira", "type Password pw2", "click Submit_Button");
                Assert.Contains("text RegistrationError: Password should match", screen);
                // Still one registration request: the mismatch is caught before sending.
                Assert.Single(app.Requests, r => r.StartsWith("api/reg.jsp"));

                screen = app.Do("type Password pw1", "click Submit_Button");
                Assert.Contains("text PopupMessage: Registration Successful", screen);
                // userdata packs the fields as key:value pairs joined by commas, in this order,
                // followed by the session id.
                Assert.Contains(app.Requests, r => r.StartsWith(
                    "api/reg.jsp?userdata=username:mira,address:Pune,mobile:9123456780,emailid:mira@example.org,loginid:mira,password:pw1&sessionid=S200"));

                Assert.Contains("field UserIdField", app.Do("wait 3"));
                app.Do("type UserIdField mira", "type PasswordField pw1", "click Submit_Button");
                Assert.Equal("mira", ApplicationManager.Instance.GetCurrentRunningvent().NameOfUser);
                Assert.Contains("Login SUCCESS Going To App Screen", app.Log);
            }
        }

        // Each case runs on a fresh registration screen; the shown error is the newest one when it is
        // recorded and the lowest remaining key when one is cleared.
        [Fact]
        public void RegistrationChecksEachFieldAndShowsTheLowestErrorFirst()
        {
            // Each row holds commands joined by | and the error expected after them, where an
            // empty error means the form stays open with no error shown. In the two City rows, the
            // match error, City and then an invalid mobile are recorded, so mobile, the newest,
            // shows; once mobile is fixed its error clears and City, the lowest key still set,
            // shows. A user id of only spaces counts as empty.
            var cases = new[] {
                new[] { "type EmailId", "Email id required" },
                new[] { "type MobileNo 98765", "Enter a valid Mobile no" },
                new[] { "type MobileNo", "Mobile no required" },
                new[] { "type City", "City required" },
                new[] { "type UserId  ", "UserId required" },
                new[] { "type Password p w", "Password contains space not allowed" },
                new[] { "type Password", "Password required" },
                new[] { "type ReEnterPassword pw1", "Password should match" },
                new[] { "type ReEnterPassword pw1|type City|type MobileNo 1", "Enter a valid Mobile no" },
                new[] { "type ReEnterPassword pw1|type City|type MobileNo 1|type MobileNo 9876543210", "City required" },
                new[] { "type UserId a b|type EmailId x|type EmailId x@yy.org", "UserId contains space not allowed" },
                new[] { "type UserId a b|type UserId ab|type Password pw1|type ReEnterPassword pw1", "" },
            };
            using (var app = new TestApp())
            {
                app.Do("click Tech Expo", "click EnterBT");
                foreach (string[] c in cases)
                {
                    app.Do("click Signup_Button");
                    string screen = app.Do(c[0].Split('|'));
                    Assert.Contains(c[1] == "" ? "field EmailId" : "text RegistrationError: " + c[1] + "\n", screen);
                    if (c[1] == "") Assert.DoesNotContain("RegistrationError", screen);
                    // Cancel closes the form, so each row starts on a fresh registration screen.
                    app.Do("click Cancel_Button");
                }
                // A user id containing a space is cleared from its field as soon as it is typed.
                Assert.Contains("field UserId: \n", app.Do("click Signup_Button", "type UserId a b"));
            }
        }

        [Theory]
        [InlineData("asha@example.org", true)]
        [InlineData("First.Last+tag@Mail.Example.CO", true)]
        [InlineData("\"quoted name\"@example.org", true)]
        [InlineData(".lead@example.org", false)]
        [InlineData("two..dots@example.org", false)]
        [InlineData("trail.@example.org", false)]
        [InlineData("no-at.example.org", false)]
        [InlineData("asha@example", false)]
        [InlineData("asha@example.c", false)]
        [InlineData("asha@-example.org", false)]
        [InlineData("asha@x.org", false)]
        public void EmailPatternAcceptsOnlyAddressesOfTheUsualForm(string email, bool valid)
        {
            // Only the regex from CreateValidEmailRegex is used; rejected cases cover a leading,
            // doubled or trailing dot before the @, a missing @, a domain without a dot, a
            // one-letter ending, a domain starting with a hyphen and a one-letter domain label.
            var handler = new GameObject("Registration").AddComponent<RegistrationScreenHandler>();
            Assert.Equal(valid, handler.CreateValidEmailRegex().IsMatch(email));
        }
    }
}
