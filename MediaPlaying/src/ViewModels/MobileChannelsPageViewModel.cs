using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MediaPlaying.Helpers;
using Shared.Models.Models;

namespace MediaPlaying.ViewModels
{
    /// <summary>
    /// The mobile screen filters the grouped list in place and rebuilds it from a snapshot copied
    /// at construction.
    /// </summary>
    public class MobileChannelsPageViewModel : ChannelsPageViewModel
    {
        private readonly ObservableCollection<Grouping<ChannelCategory, Channel>> _sortedChannelBackup;

        public MobileChannelsPageViewModel()
        {
            _sortedChannelBackup = new Grouping<ChannelCategory, Grouping<ChannelCategory, Channel>>();
            foreach (var category in SortedChannels)
            {
                _sortedChannelBackup.Add(new Grouping<ChannelCategory, Channel>(category.Key, category.ToList()));
            }
        }

        /// <summary>
        /// A search can hide favourites from SortedChannels[0]; the snapshot holds them all.
        /// </summary>
        protected override IEnumerable<Channel> FavouriteChannels => _sortedChannelBackup[0];

        public override void AddToFavourites(Channel channel)
        {
            // Toggles the same way as the base so the snapshot's Favourites group matches
            // SortedChannels[0], before the base saves FavouriteChannels. This assumes index 0 in
            // both collections is Favourites.
            if (_sortedChannelBackup[0].Contains(channel))
            {
                _sortedChannelBackup[0].Remove(channel);
            }
            else
            {
                _sortedChannelBackup[0].Add(channel);
            }

            base.AddToFavourites(channel);
        }

        protected override void Search(string value)
        {
            // Groups with no matching channel are left out. With an empty key every channel
            // matches, so all groups come back.
            SortedChannels.Clear();
            foreach (var group in _sortedChannelBackup.Where(g => g.Any(c => c.Name.ToLower().Contains(value.ToLower()))))
            {
                SortedChannels.Add(new Grouping<ChannelCategory, Channel>(group.Key, group.Where(c => c.Name.ToLower().Contains(value.ToLower()))));
            }
        }
    }
}
