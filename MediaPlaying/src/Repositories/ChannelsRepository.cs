/*
 * Builds the grouped channel lists that the channel pages bind to, from the login data, favourites
 * and TV flag held in Settings. GetChannels and FindChannels each keep only channels whose
 * category is one of the live categories, and FindChannels also filters by name. Both pass the
 * result to GetGroupedChannels, which groups by category, marks saved favourites and puts a
 * Favourites group in front, plus an ALL group on TV.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MediaPlaying.Helpers;
using Shared.Models.Helpers;
using Shared.Models.Models;

namespace MediaPlaying.Repositories
{
    public class ChannelsRepository
    {
        public ObservableCollection<Grouping<ChannelCategory, Channel>> GetChannels()
        {
            // When logged out this returns an empty collection with no Favourites group;
            // FindChannels has no such check.
            if (!Settings.LoginInfo.IsLoggedIn)
            {
                return new ObservableCollection<Grouping<ChannelCategory, Channel>>();
            }

            var channelCategories = Settings.LoginInfo.Categories.Live;
            var channels = Settings.LoginInfo.Channels
                .Where(c => channelCategories.Any(cat => cat.CategoryId == c.Value.CategoryId))
                .Select(c => c.Value).ToList();

            return GetGroupedChannels(channels, channelCategories);
        }

        public ObservableCollection<Grouping<ChannelCategory, Channel>> FindChannels(string searchKey)
        {
            var channelCategories = Settings.LoginInfo.Categories.Live;
            var channels = Settings.LoginInfo.Channels
                .Where(c => channelCategories.Any(cat => cat.CategoryId == c.Value.CategoryId))
                .Select(c => c.Value).ToList();


            // A null or empty key keeps every channel. Otherwise Name must contain the key,
            // compared through ToLower, so "NEWS" matches "World News".
            var selected = string.IsNullOrEmpty(searchKey)
                ? channels.ToList()
                : channels.FindAll(c => c.Name.ToLower().Contains(searchKey.ToLower()));

            // When nothing matches, the result is empty, without even an empty Favourites group.
            if (!selected.Any())
            {
                return new ObservableCollection<Grouping<ChannelCategory, Channel>>();
            }

            return GetGroupedChannels(selected, channelCategories);
        }

        private ObservableCollection<Grouping<ChannelCategory, Channel>> GetGroupedChannels(List<Channel> channels, IEnumerable<ChannelCategory> categories)
        {
            // Makes one group for each category that has at least one channel, ordered by each
            // category's first channel. Categories with no channels get no group.
            List<Grouping<ChannelCategory, Channel>> groupedChannels = (
                from channel in channels
                join category in categories on channel.CategoryId equals category.CategoryId
                select new {
                    channel,
                    category
                } into x
                group x.channel by x.category into channelGroup
                select new Grouping<ChannelCategory, Channel>(channelGroup.Key, channelGroup)).ToList();

            List<string> favourites = Settings.GetFavourites();
            List<Channel> favouriteChannels = new List<Channel>();
            if (favourites.Any())
            {
                foreach (Channel channel in channels)
                {
                    // Favourites are stored as StreamId strings. This line only sets IsFavourite
                    // to true and never clears it on channels missing from the list.
                    if (favourites.Contains(channel.StreamId.ToString()))
                    {
                        channel.IsFavourite = true;
                        favouriteChannels.Add(channel);
                    }
                }
            }

            if (Settings.IsTv)
            {
                groupedChannels.Insert(0, new Grouping<ChannelCategory, Channel>(
                   new ChannelCategory { CategoryId = "ALL", CategoryName = "ALL" }, channels));
            }

            // This is inserted last at index 0, so Favourites always comes first, even when empty,
            // with ALL after it. Example on TV: A(cat1), B(cat2) and C(cat1) with B saved give
            // Favourites[B], ALL[A,B,C], cat1[A,C], cat2[B].
            groupedChannels.Insert(0, new Grouping<ChannelCategory, Channel>(
               new ChannelCategory { CategoryId = "Favourites", CategoryName = "Favourites" }, favouriteChannels));

            return new ObservableCollection<Grouping<ChannelCategory, Channel>>(groupedChannels);
        }
    }
}
