/*
 * Code-behind for a page that shows a video player over a channel list inside an AbsoluteLayout,
 * in one of three states. Minimum shows a small inset player over the full list, half puts list
 * and player side by side, and full shows the player alone on black. _screenStatus and
 * _screenOrientation are the shared state: OnSizeAllocated recomputes the orientation and
 * reapplies the current state, while taps and the back button move in and out of full screen.
 * "Sleep" and "Resume" messages remove and rebuild the player.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MediaPlaying.Controls;
using MediaPlaying.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MediaPlaying.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MobileChannelDetail : ContentPage
    {
        /// <summary>
        /// Written only in OnSizeAllocated; Minimize and SetFullScreen read it to pick bounds.
        /// </summary>
        private ScreenOrientation _screenOrientation;

        /// <summary>
        /// Starts at Minimum; each Set* method writes it, and the size, back and tap handlers read
        /// it to choose a transition.
        /// </summary>
        private ScreenStatus _screenStatus;
        public MobileChannelDetail ()
		{
            _screenStatus = ScreenStatus.Minimum;
            // Paired with the Unsubscribe calls in OnBackButtonPressed.
            MessagingCenter.Instance.Subscribe<object>(this, "Sleep", OnSleep);
            MessagingCenter.Instance.Subscribe<object>(this, "Resume", OnResume);
            InitializeComponent ();
        }

        private void OnResume(object obj)
        {
            // The cast and First() require the page content to be an AbsoluteLayout; they throw
            // otherwise.
            var mainLayout = (AbsoluteLayout)InternalChildren.First();
            // A new player replaces the one removed in OnSleep, so its tap gesture and source
            // binding are attached again here.
            VideoPlayer = new VideoPlayerView();
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += OnImageTapped;
            VideoPlayer.GestureRecognizers.Add(tapGestureRecognizer);
            var viewModel = BindingContext as MobileChannelsPageViewModel;
            // Without this view model as BindingContext, the new player gets no source binding.
            if (viewModel != null)
                VideoPlayer.SetBinding(VideoPlayerView.VideoSourceProperty, new Binding(){Source = viewModel, Path = "SelectedChannel.DirectSource", Mode = BindingMode.TwoWay, UpdateSourceEventName = "OnPropertyChanged"});
            // Applied before adding so the player enters in half or minimum layout with
            // IsFullScreen off.
            Minimize();

            mainLayout.Children.Add(VideoPlayer);
        }

        private void OnSleep(object obj)
        {
            var mainLayout = (AbsoluteLayout)InternalChildren.First();

            mainLayout.Children.RemoveAt(mainLayout.Children.IndexOf(VideoPlayer));
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // After 3 s the overlay fades over 2 s, then is hidden so it no longer takes part in
            // layout or touches.
            await Task.Delay(3000);
            await UserInfo.FadeTo(0, 2000);
            UserInfo.IsVisible = false;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // Equal sides count as landscape: 400x800 gives Portrait, 800x400 Landscape.
            _screenOrientation = width < height ? ScreenOrientation.Portrait : ScreenOrientation.Landscape;

            base.OnSizeAllocated(width, height);

            // Rotating in full screen stays full; otherwise the state becomes half in landscape or
            // minimum in portrait.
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
            // Outside full screen, back navigates normally after dropping the subscriptions; in
            // full screen it only minimizes and returns true to consume the press.
            if (_screenStatus != ScreenStatus.Fullscreen)
            {
                MessagingCenter.Instance.Unsubscribe<object>(this, "Sleep");
                MessagingCenter.Instance.Unsubscribe<object>(this, "Resume");
                return base.OnBackButtonPressed();
            }

            Minimize();
            return true;
        }

        void OnImageTapped(object sender, EventArgs e)
        {
            // A tap in full screen leaves it, as back does.
            if (_screenStatus == ScreenStatus.Fullscreen)
            {
                Minimize();
                return;
            }

            SetFullScreen();
            // This flips the player flag, which is off out of full screen, to on.
            VideoPlayer.IsFullScreen = !VideoPlayer.IsFullScreen;
        }

        void Minimize()
        {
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

        /// <summary>
        /// Hides the list and gives the player the whole layout in landscape, or a band across the
        /// middle in portrait.
        /// </summary>
        void SetFullScreen()
        {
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
                // Proportional Y places the top at (H - 0.5H) * 0.5: for H = 800 the player is 400
                // tall, starting at 200.
                AbsoluteLayout.SetLayoutBounds(VideoPlayer, new Rectangle(0, 0.5, 1, 0.5));
                AbsoluteLayout.SetLayoutFlags(VideoPlayer, AbsoluteLayoutFlags.All);
            }
        }

        void SetHalfScreen()
        {
            BackgroundBox.Color = Color.Transparent;
            ChannelsLayout.IsVisible = true;
            _screenStatus = ScreenStatus.Halfscreen;
            // The list takes the left half of the layout.
            AbsoluteLayout.SetLayoutBounds(ChannelsLayout, new Rectangle(0, 0, 0.5, 1));
            AbsoluteLayout.SetLayoutFlags(ChannelsLayout, AbsoluteLayoutFlags.All);

            // X proportion 1 with width 0.5 pins the player to the right half, full height.
            AbsoluteLayout.SetLayoutBounds(VideoPlayer, new Rectangle(1, 1, 0.5, 1));
            AbsoluteLayout.SetLayoutFlags(VideoPlayer, AbsoluteLayoutFlags.All);
        }

        void SetMinimumScreen()
        {
            BackgroundBox.Color = Color.Transparent;
            ChannelsLayout.IsVisible = true;
            _screenStatus = ScreenStatus.Minimum;
            AbsoluteLayout.SetLayoutBounds(ChannelsLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(ChannelsLayout, AbsoluteLayoutFlags.All);
            VideoPlayer.Margin = new Thickness(2);
            // Bottom-right inset: on 400x800, width 200 at x = (400-200)*0.97 = 194, height 200 at
            // y = (800-200)*0.97 = 582.
            AbsoluteLayout.SetLayoutBounds(VideoPlayer, new Rectangle(0.97, 0.97, 0.5, 0.25));
            AbsoluteLayout.SetLayoutFlags(VideoPlayer, AbsoluteLayoutFlags.All);
        }
    }
}
