/*
 * Drives a channel list page with an embedded video player that switches among three layouts: full
 * screen, half screen in landscape and a small inset in portrait. _screenStatus records the
 * current layout, and _screenOrientation, reset on every size allocation, decides which bounds
 * Minimize and SetFullScreen apply. Sleep and Resume messages take the player out of the page's
 * root AbsoluteLayout and build a new one, with a fresh tap handler and source binding. A back
 * press first leaves full screen; otherwise it unsubscribes from both messages and navigates.
 * Category taps scroll the channel list to that category's group.
 */
using MediaPlaying.Controls;
using MediaPlaying.ViewModels;
using Shared.Models.Models;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MediaPlaying.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MobileChannelsPage : ContentPage
    {
        /// <summary>
        /// Set from width against height in every OnSizeAllocated call; Minimize and SetFullScreen
        /// read it to choose bounds.
        /// </summary>
        ScreenOrientation _screenOrientation;
        /// <summary>
        /// Written by the constructor and the three Set methods; it decides what a tap, back press
        /// or resize does.
        /// </summary>
        ScreenStatus _screenStatus;

        public MobileChannelsPage()
        {
            // Starting at Minimum sends the first OnSizeAllocated to Minimize rather than to full
            // screen.
            _screenStatus = ScreenStatus.Minimum;

            // These subscriptions stay until a back press outside full screen removes them.
            MessagingCenter.Instance.Subscribe<object>(this, "Sleep", OnSleep);
            MessagingCenter.Instance.Subscribe<object>(this, "Resume", OnResume);

            InitializeComponent();
        }

        void OnResume(object obj)
        {
            // The cast assumes the page's first internal child is an AbsoluteLayout and throws
            // otherwise.
            AbsoluteLayout mainLayout = (AbsoluteLayout)InternalChildren.First();
            // The new player replaces the one OnSleep removed, so its tap recognizer and source
            // binding must be attached again.
            VideoPlayer = new VideoPlayerView();
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += OnImageTapped;
            VideoPlayer.GestureRecognizers.Add(tapGestureRecognizer);
            MobileChannelsPageViewModel viewModel = BindingContext as MobileChannelsPageViewModel;
            if (viewModel != null)
            {
                // Without a view model of this type the new player gets no source binding.
                Binding binding = new Binding
                {
                    Source = viewModel,
                    Path = "SelectedChannel.DirectSource",
                    Mode = BindingMode.TwoWay,
                    UpdateSourceEventName = "OnPropertyChanged"
                };
                VideoPlayer.SetBinding(VideoPlayerView.VideoSourceProperty, binding);
            }
            // Minimize sets bounds before the player joins the layout, and it drops any
            // full-screen state from before sleep.
            Minimize();
            mainLayout.Children.Add(VideoPlayer);
        }

        void OnSleep(object obj)
        {
            AbsoluteLayout mainLayout = (AbsoluteLayout)InternalChildren.First();
            // The player must still be in the layout here; OnResume adds a new one back.
            mainLayout.Children.RemoveAt(mainLayout.Children.IndexOf(VideoPlayer));
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // UserInfo stays visible for three seconds, fades over two, then is hidden so it no
            // longer takes part in layout.
            await Task.Delay(3000);
            await UserInfo.FadeTo(0, 2000);
            UserInfo.IsVisible = false;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // A 400 by 800 size gives Portrait; equal width and height give Landscape.
            _screenOrientation = width < height ? ScreenOrientation.Portrait : ScreenOrientation.Landscape;
            base.OnSizeAllocated(width, height);
            // Reapplies the current mode for the new size, so a rotation in full screen stays full
            // screen with the other orientation's bounds.
            if (_screenStatus == ScreenStatus.Fullscreen)
            {
                SetFullScreen();
            }
            else
            {
                Minimize();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // In full screen the press is consumed by returning true after minimizing; otherwise
            // the page unsubscribes before the base handler runs.
            if (_screenStatus != ScreenStatus.Fullscreen)
            {
                MessagingCenter.Instance.Unsubscribe<object>(this, "Sleep");
                MessagingCenter.Instance.Unsubscribe<object>(this, "Resume");
                return base.OnBackButtonPressed();
            }
            else
            {
                Minimize();
                return true;
            }
        }

        void OnItemClicked(object sender, System.EventArgs e)
        {
            // Each menu item's BindingContext is expected to be the Channel of its row; the casts
            // throw otherwise.
            var menuItem = (MenuItem)sender;
            Channel channel = (Channel)menuItem.BindingContext;
            MobileChannelsPageViewModel viewModel = BindingContext as MobileChannelsPageViewModel;
            if (viewModel != null)
                viewModel.AddToFavourites(channel);
        }

        void OnImageTapped(object sender, System.EventArgs e)
        {
            // A tap in full screen leaves it, as back does.
            if (_screenStatus == ScreenStatus.Fullscreen)
            {
                Minimize();
                return;
            }

            SetFullScreen();
            // SetFullScreen does not touch IsFullScreen, so this flips the player's own flag, which
            // is off out of full screen, to on.
            VideoPlayer.IsFullScreen = !VideoPlayer.IsFullScreen;
        }

        void Minimize()
        {
            // Restores the navigation bar and clears the player's flag, then picks half screen for
            // landscape and the inset for portrait.
            NavigationPage.SetHasNavigationBar(this, true);

            VideoPlayer.IsFullScreen = false;

            if (_screenOrientation == ScreenOrientation.Landscape)
            {
                SetHalfScreen();
            }
            else
            {
                SetMinimumScreen();
            }
        }

        void SetFullScreen()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            BackgroundBox.Color = Color.Black;
            ChannelsLayout.IsVisible = false;
            _screenStatus = ScreenStatus.Fullscreen;
            VideoPlayer.Margin = new Thickness(0);
            if (_screenOrientation == ScreenOrientation.Landscape)
            {
                AbsoluteLayout.SetLayoutBounds(VideoPlayer, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(VideoPlayer, AbsoluteLayoutFlags.All);
            }
            else
            {
                // With proportional flags Y 0.5 centres the element: full width, half height, in
                // the vertical middle.
                AbsoluteLayout.SetLayoutBounds(VideoPlayer, new Rectangle(0, 0.5, 1, 0.5));
                AbsoluteLayout.SetLayoutFlags(VideoPlayer, AbsoluteLayoutFlags.All);
            }
        }

        void SetHalfScreen()
        {
            BackgroundBox.Color = Color.Transparent;
            ChannelsLayout.IsVisible = true;
            _screenStatus = ScreenStatus.Halfscreen;

            AbsoluteLayout.SetLayoutBounds(CategoryListLayout, new Rectangle(0, 0, 0.15, 1));
            AbsoluteLayout.SetLayoutFlags(CategoryListLayout, AbsoluteLayoutFlags.All);

            // Proportional X is (1 - 0.4) * 0.3 = 0.18, so the column spans 0.18 to 0.58, just
            // right of the 0.15-wide category column.
            AbsoluteLayout.SetLayoutBounds(ChannelsLayout, new Rectangle(0.3, 0.3, 0.4, 1));
            AbsoluteLayout.SetLayoutFlags(ChannelsLayout, AbsoluteLayoutFlags.All);

            // X 1 right-aligns the player, covering 0.6 to 1.0 of the width beside the channels
            // column.
            AbsoluteLayout.SetLayoutBounds(VideoPlayer, new Rectangle(1, 1, 0.4, 1));
            AbsoluteLayout.SetLayoutFlags(VideoPlayer, AbsoluteLayoutFlags.All);
        }

        void SetMinimumScreen()
        {
            BackgroundBox.Color = Color.Transparent;
            ChannelsLayout.IsVisible = true;
            _screenStatus = ScreenStatus.Minimum;

            // Placed at X (1 - 0.3) * 0.02 = 0.014 and Y (1 - 0.9) * 0.7 = 0.07 of the page.
            AbsoluteLayout.SetLayoutBounds(CategoryListLayout, new Rectangle(0.02, 0.7, 0.3, 0.9));
            AbsoluteLayout.SetLayoutFlags(CategoryListLayout, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutBounds(ChannelsLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(ChannelsLayout, AbsoluteLayoutFlags.All);

            VideoPlayer.Margin = new Thickness(2);
            // Half width, quarter height, at X (1 - 0.5) * 0.97 = 0.485 and Y (1 - 0.25) * 0.97 =
            // 0.7275, near the bottom right corner.
            AbsoluteLayout.SetLayoutBounds(VideoPlayer, new Rectangle(0.97, 0.97, 0.5,0.25));
            AbsoluteLayout.SetLayoutFlags(VideoPlayer, AbsoluteLayoutFlags.All);
        }

        private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            MobileChannelsPageViewModel viewModel = BindingContext as MobileChannelsPageViewModel;
            if (viewModel != null)
            {
                // A search can hide the tapped category's group; the list is then left as it is.
                var categoryGroup = viewModel.SortedChannels
                                    .FirstOrDefault(c => c.Key.CategoryId == ((ChannelCategory)e.Item).CategoryId);
                if (categoryGroup == null)
                    return;

                // For Favourites the list scrolls to the first channel of the group at index 1,
                // aligned to the list's end, not to the Favourites group itself.
                if (((ChannelCategory)e.Item).CategoryId == "Favourites")
                {
                    ChannelList.ScrollTo(viewModel.SortedChannels[1][0], ScrollToPosition.End, false);
                }
                else
                {
                    // indexing [0] throws on an empty group.
                    ChannelList.ScrollTo(categoryGroup[0], ScrollToPosition.Center, false);
                }
            }
        }
    }
}
