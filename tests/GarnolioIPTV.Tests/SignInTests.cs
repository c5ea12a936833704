/*
 * Drives the phone's login page through LauncherSession. It checks the page's texts, what sign-in
 * saves in the data home across sessions, the failures shown as alerts and the sign-in button's
 * enabled state. Sessions that share a data home see what earlier sessions saved, while each
 * NewDataHome starts with nothing saved.
 */
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace GarnolioIPTV.Tests
{
    /// <summary>
    /// The phone's start and sign-in, through the launcher.
    /// </summary>
    public class SignInTests
    {
        [Fact]
        public void PhoneStartShowsTheLoginPageInAppResourcesTexts()
        {
            // A fresh data home has nothing saved, so both fields are empty and remember-password
            // is off.
            using var session = new LauncherSession(LauncherSession.NewDataHome());
            session.WaitFor("page: MobileLoginPage");
            var screen = session.Show();
            Assert.Contains("entry EmailAddress: \"\" (placeholder: Username)", screen);
            Assert.Contains("entry Password: \"\" (placeholder: Password)", screen);
            Assert.Contains("switch SwitchRememberPassword: off", screen);
            Assert.Contains("label: Remember password", screen);
            Assert.Contains("button SignInButton: Sign in", screen);
        }

        [Fact]
        public void SignInOpensTheChannelsAndSavesTheUsernameAndOnlyARememberedPassword()
        {
            var dataHome = LauncherSession.NewDataHome();
            // SignedInPhone signs in with the test user; its subscription line shows the panel's
            // end date in 2027.
            using (var session = LauncherSession.SignedInPhone(dataHome))
                Assert.Matches("label: Subscription ends at .*2027", session.Show());

            using (var session = new LauncherSession(dataHome))
            {
                var screen = session.Show();
                // The username was saved but the password was not, because remember-password was
                // left off.
                Assert.Contains("entry EmailAddress: \"alice\"", screen);
                Assert.Contains("entry Password: \"\"", screen);
                session.Send("tap Password", "type alice-pass", "tap SwitchRememberPassword", "tap SignInButton");
                session.WaitFor("page: MobileChannelsPage");
            }

            using (var session = new LauncherSession(dataHome))
            {
                // Because remember-password was on last time, the password is filled in and shown
                // masked. Turning the switch off and signing in drops it, as the next session
                // shows.
                Assert.Contains("entry Password: \"**********\"", session.Show());
                session.Send("tap SwitchRememberPassword", "tap SignInButton");
                session.WaitFor("page: MobileChannelsPage");
            }

            using (var session = new LauncherSession(dataHome))
                Assert.Contains("entry Password: \"\"", session.Show());
        }

        [Fact]
        public void BackToTheLoginPageLetsTheUserSignInAgain()
        {
            using var session = LauncherSession.SignedInPhone();
            // Back from the channels returns to a login page that still holds its fields, so
            // sign-in works again without typing.
            session.Send("back");
            session.WaitFor("page: MobileLoginPage");
            session.Send("tap SignInButton");
            session.WaitFor("page: MobileChannelsPage");
            session.Send("back");
            session.WaitFor("page: MobileLoginPage");
            // After the round trips, typing into the password field leaves the button enabled: its
            // text is followed by a line break, not "(disabled)".
            session.Send("tap Password", "type x");
            Assert.Contains("button SignInButton: Sign in\n", session.Show());
        }

        [Fact]
        public void AWrongPasswordIsToldAndTheLoginPageStays()
        {
            using var session = new LauncherSession(LauncherSession.NewDataHome());
            session.Send("tap EmailAddress", "type alice", "tap Password", "type wrong", "tap SignInButton");
            // WaitFor returns the screen once the alert's "[OK]" shows; the page underneath stays
            // the login page.
            Assert.Contains("alert: Login failed | Wrong username or password. | [OK]", session.WaitFor("[OK]"));
            Assert.StartsWith("[MobileLoginPage]", session.Show().TrimStart());
        }

        [Fact]
        public void AnUnreachablePanelIsToldAsAFailedLogin()
        {
            // Binding to port 0 gets a free port, and stopping the listener leaves nothing
            // listening there, so a session pointed at it through proxyPort cannot reach the
            // panel.
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            var port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();

            using var session = new LauncherSession(LauncherSession.NewDataHome(), proxyPort: port);
            session.Send("tap EmailAddress", "type alice", "tap Password", "type alice-pass", "tap SignInButton");
            Assert.Contains("alert: Login failed | Could not reach the server.", session.WaitFor("[OK]"));
            Assert.StartsWith("[MobileLoginPage]", session.Show().TrimStart());
        }

        [Fact]
        public void SignInIsDisabledWhileAFieldIsEmpty()
        {
            using var session = new LauncherSession(LauncherSession.NewDataHome());
            // The button stays disabled until both fields hold text; tapping it while disabled
            // only reports that.
            Assert.Contains("button SignInButton: Sign in (disabled)", session.Show());
            session.Send("tap EmailAddress", "type alice");
            Assert.Contains("button SignInButton: Sign in (disabled)", session.Show());
            session.Send("tap SignInButton");
            Assert.Contains("SignInButton is disabled.", session.WaitFor("disabled."));
            session.Send("tap Password", "type x");
            Assert.DoesNotContain("(disabled)", session.Show());
        }
    }
}
