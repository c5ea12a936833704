/*
 * Holds the state shared by the channel pages: the grouped channels from ChannelsRepository, the
 * category keys, the channels on show and the selection. Selecting a category points Channels at
 * that category's group. AddToFavourites toggles a channel in the group at index 0, then saves the
 * favourite stream ids to Settings. Subclasses supply Search and may change where the saved
 * favourites come from.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MediaPlaying.Helpers;
using MediaPlaying.Repositories;
using Shared.Models.Helpers;
using Shared.Models.Models;

namespace MediaPlaying.ViewModels
{
    public abstract class ChannelsPageViewModel : BaseViewModel
    {
        Channel _selectedChannel;
        string _searchKey;
        ChannelCategory _selectedCategory;

        public ChannelsPageViewModel()
        {
            SortedChannels = new ChannelsRepository().GetChannels();
            Channels = new ObservableCollection<Channel>();
            // A snapshot of the group keys in the same order; later changes to SortedChannels do
            // not update it.
            ChannelCategories = new ObservableCollection<ChannelCategory>(SortedChannels.Select(s => s.Key).ToList());

            UserInfo = $"Subscription ends at {Settings.LoginInfo.UserInfo.EndDate}";
        }

        public Channel SelectedChannel
        {
            get => _selectedChannel;
            set => SetProperty(ref _selectedChannel, value);
        }

        public string UserInfo { get; set; }
        public ObservableCollection<Grouping<ChannelCategory, Channel>> SortedChannels { get; set; }
        public ObservableCollection<ChannelCategory> ChannelCategories { get; set; }
        public ObservableCollection<Channel> Channels { get; set; }

        public virtual void AddToFavourites(Channel channel)
        {
            // Creates an empty Favourites group when there is none, as after a logged-out load.
            // The lines below assume it sits at index 0.
            if (SortedChannels.All(g => g.Key.CategoryId != "Favourites"))
            {
                SortedChannels.Insert(0, new Grouping<ChannelCategory, Channel>(
                    new ChannelCategory { CategoryId = "Favourites", CategoryName = "Favourites" },
                    new ObservableCollection<Channel>()));
            }

            // This toggles: a second call with the same channel removes it and clears IsFavourite.
            if (!SortedChannels[0].Contains(channel))
            {
                channel.IsFavourite = true;
                SortedChannels[0].Add(channel);
            }
            else
            {
                channel.IsFavourite = false;
                SortedChannels[0].Remove(channel);
            }

            Settings.SetFavourites(FavouriteChannels.Select(c => c.StreamId.ToString()).ToList());
        }

        /// <summary>
        /// The whole favourites list that AddToFavourites saves.
        /// </summary>
        protected virtual IEnumerable<Channel> FavouriteChannels => SortedChannels[0];

        public string SearchKey
        {
            get => _searchKey;
            set
            {
                // Null is ignored, so assigning null neither clears the stored key nor runs
                // Search.
                if (value == null)
                {
                    return;
                }

                _searchKey = value;
                Search(value);
            }
        }

        public ChannelCategory SelectedCategory
        {
            get => _selectedCategory;
            set
            {
                _selectedCategory = value;
                if (value != null)
                {
                    SearchKey = null;
                    SelectedChannel = null;
                    // Channels becomes the group object itself, so changes to that group show up
                    // in it. First throws if no group has this key.
                    Channels = SortedChannels.First(a => a.Key == value);
                    RaisePropertyChanged(nameof(Channels));
                }

                RaisePropertyChanged(nameof(SelectedCategory));
            }
        }

        protected virtual void Search(string value)
        {
        }
    }
}
