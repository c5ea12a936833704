/*
 * Drives the TV build through LauncherSession with remote commands: the d-pad, center, enter, del,
 * back, yellow, typed letters, and sleep and resume. On the TV login page, focus moves through
 * EmailAddress, Password, SwitchRememberPassword and SignInButton, then wraps; center on a field's
 * MainButton opens its entry for typing. On the channel page, left and right move between the
 * category list and the channel list, and the selected row is marked with ">".
 */
using System.Diagnostics;
using System.Threading;
using Xunit;

namespace GarnolioIPTV.Tests
{
    /// <summary>
    /// The TV's start, sign-in and channel screen by remote, through the launcher.
    /// </summary>
    public class TvTests
    {
        /// <summary>
        /// The page opens with SignInButton focused, so the first down wraps to EmailAddress; the
        /// two downs after the password pass the switch without pressing it, leaving
        /// remember-password off, and reach SignInButton.
        /// </summary>
        private static LauncherSession SignedInTv(string dataHome)
        {
            var session = new LauncherSession(dataHome, tv: true);
            session.Send("down", "center", "type alice", "down", "center", "type alice-pass", "down", "down", "center");
            session.WaitFor("page: TvChannelsPage");
            return session;
        }

        [Fact]
        public void TvStartFocusesTheSignInButton()
        {
            using var session = new LauncherSession(LauncherSession.NewDataHome(), tv: true);
            session.WaitFor("page: TvLoginPage");
            // With empty fields the sign-in button is disabled, yet it still takes the first
            // focus.
            Assert.Contains("button SignInButton: Sign in (disabled) [focused]", session.Show());
        }

        [Fact]
        public void TvSignInByRemote()
        {
            var dataHome = LauncherSession.NewDataHome();
            using (var session = new LauncherSession(dataHome, tv: true))
            {
                session.Send("down");
                Assert.Contains("button EmailAddress.MainButton:  [focused]", session.Show());
                session.Send("center", "type alice", "down");
                var screen = session.Show();
                Assert.Contains("entry EmailAddress.MainEntry: \"alice\"", screen);
                Assert.Contains("button Password.MainButton:  [focused]", screen);
                session.Send("center", "type alice-pass", "down", "center");
                // Center on the switch turns remember-password on.
                Assert.Contains("switch SwitchRememberPassword: on [focused]", session.Show());
                session.Send("down", "down");
                // Two downs from the switch pass SignInButton and wrap to EmailAddress.
                Assert.Contains("button EmailAddress.MainButton:  [focused]", session.Show());
                session.Send("down", "down", "down", "center");
                session.WaitFor("page: TvChannelsPage");
            }

            using (var session = new LauncherSession(dataHome, tv: true))
            {
                var screen = session.Show();
                Assert.Contains("entry EmailAddress.MainEntry: \"alice\"", screen);
                Assert.Contains("entry Password.MainEntry: \"**********\"", screen);
                // With both fields restored, sign-in is enabled and focused from the start.
                Assert.Contains("button SignInButton: Sign in [focused]", screen);
            }
        }

        [Fact]
        public void TvChannelScreenMovesAndGoesFullScreenByRemote()
        {
            using var session = SignedInTv(LauncherSession.NewDataHome());
            var screen = session.Show();
            // The TV categories add ALL after Favourites; up from Favourites wraps to Movies, and
            // three downs from there reach News.
            Assert.Contains("    > Favourites (white)\n      ALL (white)\n      News (white)\n      Sport (white)\n      Movies (white)", screen);
            session.Send("up");
            Assert.Contains("> Movies", session.Show());
            session.Send("down", "down", "down");
            Assert.Contains("> News", session.Show());
            // Right picks News's first channel and down moves to City News; left returns to News,
            // and the next right picks the first channel again, not City News.
            session.Send("right", "down");
            Assert.Contains("> City News", session.Show());
            session.Send("left");
            Assert.Contains("> News", session.Show());
            session.Send("right", "center");
            screen = session.Show();
            // Center plays the selected channel full screen, keeps the screen on and shows the
            // channel's name.
            Assert.Contains("player VideoPlayer: source \"http://streams.panel.example/live/101.m3u8\", Playing, full screen: yes", screen);
            Assert.Contains("label: World News 24", screen);
            Assert.Contains("window: full screen keep screen on", screen);
            var shown = Stopwatch.StartNew();
            // The name label must hide within five seconds; the loop checks every 100 ms until
            // then.
            while (session.Show().Contains("label: World News 24") && shown.Elapsed.TotalSeconds < 5)
                Thread.Sleep(100);
            Assert.DoesNotContain("label: World News 24", session.Show());
            // Up in full screen switches the player to stream 102 without leaving full screen.
            session.Send("up");
            Assert.Contains("live/102.m3u8", session.Show());
            session.Send("back");
            screen = session.Show();
            Assert.Contains("full screen: no", screen);
            Assert.Contains("  window:\n", screen);
        }

        [Fact]
        public void TvFullScreenSearchFavouritesAndSleep()
        {
            var dataHome = LauncherSession.NewDataHome();
            using (var session = SignedInTv(dataHome))
            {
                // From ALL's first channel, center goes full screen, the typed letters fill the
                // search, del removes the "e", and back leaves full screen. The list asserted
                // below holds every channel whose name contains "t", in either case.
                session.Send("down", "right", "center", "t", "e", "del", "back");
                var screen = session.Show();
                Assert.Contains("  list ChannelListView:\n      City News (white)\n      Business Today (white)\n      Football One (white)\n"
                                + "      Tennis Live (white)\n      Motor Racing (white)\n      Action Movies (white)\n", screen);
                session.Send("up");
                // Up from the top of the channel list focuses the search bar.
                Assert.Contains("search bar SearchBar: \"\" (placeholder: ) [focused]", session.Show());
                session.Send("enter", "enter");
                // Two enters leave focus on the search bar; one more enter and two downs reach
                // Business Today, and yellow makes it a favourite.
                Assert.Contains("search bar SearchBar: \"\" (placeholder: ) [focused]", session.Show());
                session.Send("enter", "down", "down", "yellow");
                Assert.Contains("> Business Today (yellow)", session.Show());
                session.Send("sleep", "resume");
                // After sleep and resume the player still holds stream 103.
                Assert.Contains("player VideoPlayer: source \"http://streams.panel.example/live/103.m3u8\"", session.Show());
                // Once left has moved focus off the channel list, sleep and resume leave the
                // player with no source.
                session.Send("left", "sleep", "resume");
                Assert.Contains("player VideoPlayer: source \"\"", session.Show());
            }

            using (var session = new LauncherSession(dataHome, tv: true))
            {
                // The username is remembered but the password is not, so two downs go from
                // SignInButton past EmailAddress to Password.
                session.Send("down", "down", "center", "type alice-pass", "down", "down", "center");
                session.WaitFor("page: TvChannelsPage");
                // Favourites, selected at start, lists only Business Today, kept from the first
                // session; right, yellow and left then remove it and leave the list empty.
                Assert.Contains("  list ChannelListView:\n      Business Today (yellow)\n  window:", session.Show());
                session.Send("right", "yellow", "left");
                Assert.Contains("  list ChannelListView:\n  window:", session.Show());
            }
        }
    }
}
