/*
 * Drives the TV channel page from remote keys. Focus is either on the category list
 * (SelectedCategory set) or on the channel list (SelectedChannel set), and setting either one to a
 * non-null value clears the other. Move turns Up and Down into steps within the focused list and
 * Left and Right into focus switches, keeping the last category so focus can return to it. In full
 * screen, stepping through channels shows the channel title for one second.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Shared.Models.Models;

namespace MediaPlaying.ViewModels
{
    public class TvChannelsPageViewModel : ChannelsPageViewModel
    {
        public event EventHandler<EventArgs> ListItemSelectedChanged;
        public event EventHandler SearchChannel;

        private bool _isChannelTitleVisible;
        private bool _isFullScreen;
        private ChannelCategory _lastSelectedCategory;
        private Channel _selectedChannel;

        public TvChannelsPageViewModel()
        {
            _isFullScreen = false;
            // Needs at least one category, or the indexer throws. With the repository's grouping
            // this is Favourites, so the page opens on it.
            SelectedCategory = ChannelCategories[0];
        }

        public bool IsDemo => false;

        /// <summary>
        /// Hides the base SelectedChannel with its own field, so the base setter and field are not
        /// used through this class; the same holds for SelectedCategory.
        /// </summary>
        public new Channel SelectedChannel
        {
            get => _selectedChannel;
            set
            {
                if (value != null)
                {
                    SelectedCategory = null;
                }
                if (_selectedChannel == value)
                {
                    return;
                }
                _selectedChannel = value;
                ListItemSelectedChanged?.Invoke(this, null);
                RaisePropertyChanged(nameof(SelectedChannel));
            }
        }

        private ChannelCategory _selectedCategory;

        public new ChannelCategory SelectedCategory
        {
            get => _selectedCategory;
            set
            {
                _selectedCategory = value;
                if (value != null)
                {
                    // The SearchKey setter ignores null, so this keeps the old key text and runs
                    // no search, and Channels below shows the whole group.
                    SearchKey = null;
                    SelectedChannel = null;
                    // Kept for Left and for Search, because SelectedCategory is null while the
                    // channel list has focus.
                    _lastSelectedCategory = value;
                    Channels = SortedChannels.First(a => a.Key == value);
                    RaisePropertyChanged(nameof(Channels));
                    ListItemSelectedChanged?.Invoke(this, null);
                }
                RaisePropertyChanged(nameof(SelectedCategory));
            }
        }

        public bool IsChannelTitleVisible
        {
            get => _isChannelTitleVisible;
            set => SetProperty(ref _isChannelTitleVisible, value);
        }

        public void Move(Movement movement)
        {
            switch (movement)
            {
                // With category focus, PreviousCategory selects a category and so clears
                // SelectedChannel; only one of the two branches acts.
                case Movement.Up:
                    if (SelectedCategory != null)
                    {
                        PreviousCategory();
                    }
                    if (SelectedChannel != null)
                    {
                        PreviousChannel();
                    }
                    break;
                case Movement.Down:
                    if (SelectedCategory != null)
                    {
                        NextCategory();
                    }
                    if (SelectedChannel != null)
                    {
                        NextChannel();
                    }

                    break;
                case Movement.Left:
                    // Returns focus to the category whose channels are shown, or to the first
                    // category if none was kept.
                    SelectedCategory = _lastSelectedCategory ?? ChannelCategories.First();
                    SelectedChannel = null;
                    break;
                case Movement.Right:
                    // Right does nothing when focus is already on the channels or the shown list
                    // is empty.
                    if (SelectedCategory == null || !Channels.Any())
                    {
                        return;
                    }
                    SelectedChannel = Channels.First();
                    SelectedCategory = null;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(movement), movement, null);
            }
        }

        /// <summary>
        /// As async void, this cannot be awaited by the caller. Leaving cinema mode hides the title
        /// at once, because ShowChannelNameAsync then returns without waiting.
        /// </summary>
        public async void SetCinemaMode(bool isCinemaMode)
        {
            _isFullScreen = isCinemaMode;
            IsChannelTitleVisible = isCinemaMode;
            await ShowChannelNameAsync();
        }

        private async Task ShowChannelNameAsync()
        {
            if (_isFullScreen)
            {
                IsChannelTitleVisible = true;
                // Each call hides the title 1000 ms after it started, whatever later calls have
                // done.
                await Task.Delay(1000);
                IsChannelTitleVisible = false;
            }
        }

        private void PreviousCategory()
        {
            // Wraps around: with [Favourites, ALL, News], Up on Favourites gives News and Up on
            // News gives ALL.
            if (SelectedCategory == null || SelectedCategory == ChannelCategories?.First())
            {
                SelectedCategory = ChannelCategories?.Last();
            }
            else
            {
                if (ChannelCategories != null)
                {
                    int index = ChannelCategories.IndexOf(SelectedCategory);
                    SelectedCategory = ChannelCategories[index - 1];
                }
            }
        }

        private void NextCategory()
        {
            if (SelectedCategory == null || SelectedCategory == ChannelCategories?.Last())
            {
                SelectedCategory = ChannelCategories?.First();
            }
            else
            {
                if (ChannelCategories == null)
                {
                    return;
                }
                int index = ChannelCategories.IndexOf(SelectedCategory);
                SelectedCategory = ChannelCategories[index + 1];
            }
        }

        private async void PreviousChannel()
        {
            if (!Channels.Any())
            {
                return;
            }

            // Up from the first channel, or from one that a search left out, does not wrap. Outside
            // full screen it raises SearchChannel so the view can move focus to search.
            if (SelectedChannel == null || SelectedChannel == Channels?.First() || !Channels.Contains(SelectedChannel))
            {
                if (!_isFullScreen)
                {
                    SearchChannel?.Invoke(this, null);
                }
            }
            else
            {
                if (Channels == null)
                {
                    return;
                }
                int index = Channels.IndexOf(SelectedChannel);
                SelectedChannel = Channels[index - 1];
                await ShowChannelNameAsync();
            }
        }

        private async void NextChannel()
        {
            if (!Channels.Any())
            {
                return;
            }

            // Down on the last channel wraps to the first without showing the title.
            if (SelectedChannel == null || SelectedChannel == Channels?.Last())
            {
                SelectedChannel = Channels?.First();
            }
            else
            {
                if (Channels == null)
                {
                    return;
                }
                // If a search left the selected channel out, IndexOf returns -1 and this picks
                // Channels[0].
                int index = Channels.IndexOf(SelectedChannel);
                SelectedChannel = Channels[index + 1];

                await ShowChannelNameAsync();
            }
        }

        protected override void Search(string value)
        {
            if (value == null)
            {
                return;
            }


            // Filters the last selected category's group rather than Channels, so each new key
            // starts from the full group. An empty group leaves Channels unchanged.
            var selected = SortedChannels.First(a => a.Key == _lastSelectedCategory).ToList();
            if (!selected.Any())
            {
                return;
            }

            // This is a new collection, not the group, so favourite changes to the group do not
            // appear here until a category is selected again. Example: "news" on [World News,
            // Sport One] leaves [World News].
            Channels = new ObservableCollection<Channel>(selected.Where(c => c.Name.ToLower().Contains(value.ToLower())));
            RaisePropertyChanged(nameof(Channels));
        }
    }
}
