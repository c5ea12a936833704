/*
 * Checks the channel repository and the phone and TV channel view models against one fixed panel
 * answer, read into the static Settings. Every class under test reads the login, the TV flag and
 * the favourites from Settings. xUnit runs the constructor afresh for each test, so these values
 * are reset before any repository or view model is built. Expected groups are compared as one
 * rendered string, which checks their order and their contents together.
 */
using System.Collections.Generic;
using System.Linq;
using MediaPlaying.Repositories;
using MediaPlaying.ViewModels;
using Newtonsoft.Json;
using Shared.Models.Helpers;
using Shared.Models.Models;
using Xunit;

namespace GarnolioIPTV.Tests
{
    /// <summary>
    /// The rules the channel screens rest on: the repository's grouping and favourites, the phone
    /// view model's search and favourite toggle, the TV view model's moves.
    /// </summary>
    public class ChannelsTests
    {
        /// <summary>
        /// Categories are listed Sport before News, channel 99 names category 9, which the answer
        /// does not list, and stream 22 is made a favourite in the constructor; the assertions
        /// below show how each of these shapes the groups.
        /// </summary>
        private const string Answer = @"{""user_info"":{""auth"":1,""exp_date"":""1830211200""},
            ""categories"":{""live"":[{""category_id"":""2"",""category_name"":""Sport""},{""category_id"":""1"",""category_name"":""News""}]},
            ""available_channels"":{
              ""11"":{""stream_id"":11,""name"":""City News"",""category_id"":""1"",""direct_source"":""http://s/11""},
              ""21"":{""stream_id"":21,""name"":""Football One"",""category_id"":""2"",""direct_source"":""http://s/21""},
              ""22"":{""stream_id"":22,""name"":""Tennis"",""category_id"":""2"",""direct_source"":""http://s/22""},
              ""99"":{""stream_id"":99,""name"":""Lost Channel"",""category_id"":""9"",""direct_source"":""http://s/99""}}}";

        public ChannelsTests()
        {
            Settings.LoginInfo = JsonConvert.DeserializeObject<LoginInfo>(Answer);
            Settings.IsTv = false;
            Settings.SetFavourites(new List<string> { "22" });
        }

        /// <summary>
        /// Renders groups as "Category: channel, channel | ...", for example "News: City News |
        /// Sport: Football One, Tennis".
        /// </summary>
        private static string Groups(IEnumerable<MediaPlaying.Helpers.Grouping<ChannelCategory, Channel>> groups) =>
            string.Join(" | ", groups.Select(g => g.Key.CategoryName + ": " + string.Join(", ", g.Select(c => c.Name))));

        [Fact]
        public void ChannelsAreGroupedByFirstAppearanceAfterFavourites()
        {
            // News comes before Sport although the answer lists Sport first, because groups follow
            // the order in which channels first appear (11 is News, 21 is Sport). Lost Channel,
            // whose category is unknown, is in no group, and the favourite Tennis is listed both
            // under Favourites and under Sport.
            var groups = new ChannelsRepository().GetChannels();
            Assert.Equal("Favourites: Tennis | News: City News | Sport: Football One, Tennis", Groups(groups));
            Assert.True(groups[0][0].IsFavourite);

            // On TV an ALL group follows Favourites with every grouped channel, still without Lost
            // Channel.
            Settings.IsTv = true;
            Assert.Equal("Favourites: Tennis | ALL: City News, Football One, Tennis | News: City News | Sport: Football One, Tennis",
                Groups(new ChannelsRepository().GetChannels()));
        }

        [Fact]
        public void TheRepositoryFindsChannelsByNameAndIsEmptyWhenLoggedOut()
        {
            // The search ignores case ("TEN" finds Tennis), keeps Favourites for a matching
            // favourite and drops categories with no match; with no match at all there are no
            // groups, not empty ones.
            Assert.Equal("Favourites: Tennis | Sport: Tennis", Groups(new ChannelsRepository().FindChannels("TEN")));
            Assert.Empty(new ChannelsRepository().FindChannels("nothing"));

            // A LoginInfo built without JSON is not signed in, so the repository gives no groups.
            Settings.LoginInfo = new LoginInfo();
            Assert.Empty(new ChannelsRepository().GetChannels());
        }

        [Fact]
        public void PhoneSearchFiltersTheGroupsAndAnEmptyKeyBringsThemBack()
        {
            var viewModel = new MobileChannelsPageViewModel();
            // Favourites disappears here because its only channel, Tennis, does not contain
            // "city".
            viewModel.SearchKey = "city";
            Assert.Equal("News: City News", Groups(viewModel.SortedChannels));
            viewModel.SearchKey = "";
            Assert.Equal("Favourites: Tennis | News: City News | Sport: Football One, Tennis", Groups(viewModel.SortedChannels));
        }

        [Fact]
        public void AFavouriteTogglesAndIsSaved()
        {
            var viewModel = new MobileChannelsPageViewModel();
            // Index 1 is the News group, second after Favourites, so this is City News.
            var cityNews = viewModel.SortedChannels[1][0];
            viewModel.AddToFavourites(cityNews);
            Assert.True(cityNews.IsFavourite);
            // The new favourite is appended after the existing 22; the second call below removes
            // it again, so the method toggles.
            Assert.Equal(new[] { "22", "11" }, Settings.GetFavourites());

            viewModel.AddToFavourites(cityNews);
            Assert.False(cityNews.IsFavourite);
            Assert.Equal(new[] { "22" }, Settings.GetFavourites());
            // Setting the key rebuilds the groups, which shows Favourites back to Tennis alone.
            viewModel.SearchKey = "";
            Assert.Equal("Favourites: Tennis | News: City News | Sport: Football One, Tennis", Groups(viewModel.SortedChannels));
        }

        [Fact]
        public void TvMovesWrapThroughCategoriesAndStepThroughChannels()
        {
            Settings.IsTv = true;
            var viewModel = new TvChannelsPageViewModel();
            // With IsTv the categories are Favourites, ALL, News, Sport; Up from the first wraps
            // to the last, and Down from the last wraps back.
            Assert.Equal("Favourites", viewModel.SelectedCategory.CategoryName);
            viewModel.Move(Movement.Up);
            Assert.Equal("Sport", viewModel.SelectedCategory.CategoryName);
            viewModel.Move(Movement.Down);
            Assert.Equal("Favourites", viewModel.SelectedCategory.CategoryName);
            // Three Downs from Favourites go through ALL and News to Sport.
            viewModel.Move(Movement.Down);
            viewModel.Move(Movement.Down);
            viewModel.Move(Movement.Down);

            // Right enters the selected category's channels: the category selection clears and its
            // first channel, Football One, is selected; Down past Tennis, the last, wraps to
            // Football One.
            viewModel.Move(Movement.Right);
            Assert.Null(viewModel.SelectedCategory);
            Assert.Equal("Football One", viewModel.SelectedChannel.Name);
            viewModel.Move(Movement.Down);
            Assert.Equal("Tennis", viewModel.SelectedChannel.Name);
            viewModel.Move(Movement.Down);
            Assert.Equal("Football One", viewModel.SelectedChannel.Name);

            // Left returns to the category the channels came from and clears the channel
            // selection.
            viewModel.Move(Movement.Left);
            Assert.Equal("Sport", viewModel.SelectedCategory.CategoryName);
            Assert.Null(viewModel.SelectedChannel);
        }
    }
}
