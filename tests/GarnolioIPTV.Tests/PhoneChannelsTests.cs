/*
 * Drives the phone build end to end through LauncherSession. Send gives it commands such as taps,
 * typing, holds, rotation and sleep; Show returns the screen as indented text; WaitFor waits until
 * that text holds a given piece. The assertions match exact slices of the text, so indentation,
 * line breaks and the colour after each channel name all count: headings are "#" lines, channels
 * sit two spaces deeper and favourites show yellow. The panel behind these sessions has a
 * different channel set from the one in ChannelsTests.
 */
using System.Diagnostics;
using System.Threading;
using Xunit;

namespace GarnolioIPTV.Tests
{
    /// <summary>
    /// The phone's channel screen, through the launcher.
    /// </summary>
    public class PhoneChannelsTests
    {
        [Fact]
        public void GroupsCategoryScrollSearchAndPlay()
        {
            using var session = LauncherSession.SignedInPhone();
            var screen = session.Show();
            // The Favourites heading is listed even with no channel under it, which is why the
            // News heading follows it directly.
            Assert.Contains("  list ChannelList:\n    # Favourites\n    # News\n      World News 24 (white)", screen);
            Assert.Contains("  list CategoryList:\n      Favourites (white)\n      News (white)\n      Sport (white)\n      Movies (white)\n", screen);

            // Tapping a category scrolls the channel list to that category's first channel rather
            // than filtering the list.
            session.Send("tap CategoryList Sport");
            Assert.Contains("    scrolled to: Football One", session.Show());

            // "ne" matches anywhere in a name and ignores case, so Classic Cinema and Football One
            // are kept, while the empty Favourites heading is dropped.
            session.Send("tap SearchBar", "type ne");
            screen = session.Show();
            Assert.Contains("  list ChannelList:\n    # News\n      World News 24 (white)\n      City News (white)\n      Business Today (white)\n"
                            + "    # Sport\n      Football One (white)\n    # Movies\n      Classic Cinema (white)\n", screen);

            session.Send("tap ChannelList Football One");
            Assert.Contains("player VideoPlayer: source \"http://streams.panel.example/live/201.m3u8\"", session.Show());

            // The assertion shows that "ws" extended the key to "news", leaving only the News
            // group; tapping Movies and Favourites, which the filtered list no longer holds,
            // changes nothing, and the list ends just before CategoryListLayout.
            session.Send("type ws", "tap CategoryList Movies", "tap CategoryList Favourites");
            screen = session.Show();
            Assert.Contains("  list ChannelList:\n    # News\n      World News 24 (white)\n      City News (white)\n  CategoryListLayout", screen);
        }

        [Fact]
        public void FavouritesToggleByContextActionAndStayAfterARestart()
        {
            // Both sessions share one data home, so the second reads the favourites the first
            // saved.
            var dataHome = LauncherSession.NewDataHome();
            using (var session = LauncherSession.SignedInPhone(dataHome))
            {
                // Hold opens a channel's context actions and Favourite toggles it; favourites show
                // yellow and head the list under Favourites.
                session.Send("hold ChannelList City News Favourite", "hold ChannelList Tennis Live Favourite");
                Assert.Contains("    # Favourites\n      City News (yellow)\n      Tennis Live (yellow)\n    # News", session.Show());
                session.Send("hold ChannelList City News Favourite");
                var screen = session.Show();
                Assert.Contains("    # Favourites\n      Tennis Live (yellow)\n    # News", screen);
                Assert.Contains("      City News (white)", screen);
                // During a search the Favourites group is filtered too, so Tennis Live is hidden
                // there while it stays a favourite.
                session.Send("tap SearchBar", "type news", "hold ChannelList World News 24 Favourite");
                Assert.Contains("    # Favourites\n      World News 24 (yellow)\n    # News", session.Show());
            }

            using (var session = new LauncherSession(dataHome))
            {
                // The username is remembered from the first session, so only the password is
                // typed.
                session.Send("tap Password", "type alice-pass", "tap SignInButton");
                session.WaitFor("page: MobileChannelsPage");
                // World News 24 comes before Tennis Live although it was marked last, so the
                // Favourites group follows the channel list's order, not the order of marking.
                Assert.Contains("    # Favourites\n      World News 24 (yellow)\n      Tennis Live (yellow)\n    # News", session.Show());
            }
        }

        [Fact]
        public void FullScreenRotationSleepAndBack()
        {
            using var session = LauncherSession.SignedInPhone();
            // Tapping the playing video goes full screen and keeps the screen on; back then leaves
            // full screen and clears the window flags instead of leaving the page.
            session.Send("tap ChannelList City News", "tap VideoPlayer");
            var screen = session.Show();
            Assert.Contains("full screen: yes at 0,0.5,1,0.5", screen);
            Assert.Contains("window: full screen keep screen on", screen);
            session.Send("back");
            screen = session.Show();
            Assert.Contains("full screen: no at 0.97,0.97,0.5,0.25", screen);
            Assert.Contains("  window:\n", screen);

            // Rotating moves the category list, the channels and the player to new bounds.
            session.Send("rotate");
            screen = session.Show();
            Assert.Contains("CategoryListLayout at 0,0,0.15,1", screen);
            Assert.Contains("ChannelsLayout at 0.3,0.3,0.4,1", screen);
            Assert.Contains("full screen: no at 1,1,0.4,1", screen);

            // After sleep and resume, a newly tapped channel is loaded and reported Prepared, and
            // the rotated bounds are kept.
            session.Send("sleep", "resume", "tap ChannelList Tennis Live");
            Assert.Contains("player VideoPlayer: source \"http://streams.panel.example/live/202.m3u8\", Prepared, full screen: no at 1,1,0.4,1",
                session.Show());

            // Back outside full screen leaves the channels for the login page.
            session.Send("back");
            session.WaitFor("page: MobileLoginPage");
        }

        [Fact]
        public void SubscriptionLineHidesAfterFiveSeconds()
        {
            // The stopwatch starts before sign-in, so the elapsed time includes it; the lower
            // bound of 4.5 seconds shows the line was not hidden early, and 15 only caps the wait.
            var sinceSignIn = Stopwatch.StartNew();
            using var session = LauncherSession.SignedInPhone();
            Assert.Contains("label: Subscription ends at", session.Show());
            while (session.Show().Contains("Subscription ends at") && sinceSignIn.Elapsed.TotalSeconds < 15)
                Thread.Sleep(200);
            Assert.InRange(sinceSignIn.Elapsed.TotalSeconds, 4.5, 15);
        }
    }
}
