/*
 * Code-behind for a channel list page that also plays video, serving TV or radio depending on a
 * setting. Remote-control keys arrive through the injected key listener and are routed here to the
 * view model or to the page's own controls. Their meaning depends on whether the page is in
 * fullscreen. Fullscreen is toggled by collapsing the grid's rows and columns to zero and
 * restoring the sizes captured at construction. Handlers are attached in OnAppearing and detached
 * in OnDisappearing, while Sleep and Resume messages remove the player and then rebuild it.
 */
#region

using System;
using System.ComponentModel;
using System.Linq;
using MediaPlaying.ViewModels;
using Shared.Models.Enums;
using Shared.Models.Helpers;
using Shared.Models.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace MediaPlaying.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TvChannelsPage
	{
		readonly IKeyListener _keyListener;
		readonly GridLength _leftColumnWidth;
		readonly GridLength _lowerRowHeight;
		readonly GridLength _paddingLeftColumnWidth;
		readonly GridLength _paddingRightColumnWidth;
		readonly GridLength _upperRowHeight;
		bool _isFullScreen;

		public TvChannelsPage(IKeyListener keyListener)
		{
			// The background is picked from the radio setting before InitializeComponent builds
			// the layout.
			BackgroundImage = Settings.IsRadio ? new Theme().RadioChannelsPageBackground : new Theme().ChannelsPageBackground;

			InitializeComponent();

			_keyListener = keyListener;
			// These sizes can only be read after InitializeComponent and are kept so Minimize can
			// put the layout back after fullscreen has zeroed it.
			_leftColumnWidth = LeftColumn.Width;
			_upperRowHeight = UpperRow.Height;
			_lowerRowHeight = LowerRow.Height;
			_paddingLeftColumnWidth = PaddingLeftColumn.Width;
			_paddingRightColumnWidth = PaddingRightColumn.Width;

			MessagingCenter.Instance.Subscribe<object>(this, "Sleep", OnSleep);

			MessagingCenter.Instance.Subscribe<object>(this, "Resume", OnResume);
		}

		protected override void OnDisappearing()
		{
			// Clearing the handlers stops remote keys from reaching this page while it is not
			// shown.
			_keyListener.DoMovementKeyRecieved = null;
			_keyListener.DoInputKeyReceived = null;

			VideoPlayer.PlayerState = PlayerState.Stopped;

			if (BindingContext is TvChannelsPageViewModel vm)
			{
				// Detaching mirrors the attach in OnAppearing, so a page that appears again does
				// not get the handlers twice.
				vm.ListItemSelectedChanged -= Scroll;
				vm.SearchChannel -= Search;
			}

			MessagingCenter.Unsubscribe<object, string>(this, "KeyEntered");
			base.OnDisappearing();
		}

		protected override void OnAppearing()
		{
			VideoPlayer.PlayerState = PlayerState.Playing;
			_keyListener.DoMovementKeyRecieved = DoMovementKeyRecieved;
			_keyListener.DoInputKeyReceived = DoInputKeyReceived;

			if (BindingContext is TvChannelsPageViewModel vm)
			{
				vm.ListItemSelectedChanged += Scroll;
				vm.SearchChannel += Search;
			}

			base.OnAppearing();
		}

		void Search(object sender, EventArgs e)
		{
			SearchBar.Focus();
		}

		void DoInputKeyReceived(string key)
		{
			// Typed characters are added to the search text only while in fullscreen; otherwise
			// they are ignored.
			if (!_isFullScreen)
			{
				return;
			}

			if (BindingContext is TvChannelsPageViewModel vm)
			{
				vm.SearchKey += key;
			}
		}

		void DoMovementKeyRecieved(MovementKey movementKey)
		{
			if (!(BindingContext is TvChannelsPageViewModel vm))
			{
				return;
			}

			switch (movementKey)
			{
				case MovementKey.Up:
					// In fullscreen Up and Down swap, so Up sends Movement.Down to the view model
					// and Down sends Movement.Up.
					vm.Move(_isFullScreen ? Movement.Down : Movement.Up);
					break;
				case MovementKey.Down:
					vm.Move(_isFullScreen ? Movement.Up : Movement.Down);
					break;
				case MovementKey.Left:
					if (!_isFullScreen)
					{
						vm.Move(Movement.Left);
					}

					break;
				case MovementKey.Right:
					if (!_isFullScreen)
					{
						vm.Move(Movement.Right);

						// First would throw on an empty list, so the scroll to the first channel
						// only runs when channels exist.
						if (vm.Channels.Any())
						{
							ChannelListView.ScrollTo(vm.Channels.First(), ScrollToPosition.Center, false);
						}
					}

					break;
				case MovementKey.Center:
					ToggleFullscreen();
					break;
				case MovementKey.Backspace:
					string searchKey = vm.SearchKey;

					if (!string.IsNullOrEmpty(searchKey))
					{
						// Drops the last character, so "abc" becomes "ab"; an empty or null search
						// text is left as it is.
						vm.SearchKey = searchKey.Remove(searchKey.Length - 1);
					}

					break;
				case MovementKey.Enter:
					if (!_isFullScreen)
					{
						// Enter switches focus between the search bar and the channel list.
						if (SearchBar.IsFocused)
						{
							SearchBar.Unfocus();
							ChannelListView.Focus();
						}
						else
						{
							SearchBar.Focus();
						}
					}

					break;
				case MovementKey.Yellow:
					if (!_isFullScreen && ChannelListView.SelectedItem != null)
					{
						vm.AddToFavourites((Channel)ChannelListView.SelectedItem);
					}

					break;
				default:
					// Any key not handled above throws instead of being ignored.
					throw new ArgumentOutOfRangeException(nameof(movementKey), movementKey, null);
			}
		}

		void ToggleFullscreen()
		{
			if (_isFullScreen)
			{
				Minimize();

				return;
			}

			SetFullScreen();
		}

		void Minimize()
		{
			_isFullScreen = false;
			// Restores the captured sizes and the list, undoing each change SetFullScreen makes,
			// and tells the view model to leave cinema mode.
			MyGrid.BackgroundColor = Color.Transparent;
			ChannelsLayout.IsVisible = true;
			LeftColumn.Width = _leftColumnWidth;
			UpperRow.Height = _upperRowHeight;
			LowerRow.Height = _lowerRowHeight;
			PaddingLeftColumn.Width = _paddingLeftColumnWidth;
			PaddingRightColumn.Width = _paddingRightColumnWidth;
			VideoPlayer.IsFullScreen = false;

			if (BindingContext is TvChannelsPageViewModel vm)
			{
				vm.SetCinemaMode(false);
			}
		}

		void SetFullScreen()
		{
			_isFullScreen = true;
			MyGrid.BackgroundColor = Color.Black;
			ChannelsLayout.IsVisible = false;
			// With the side columns and the upper and lower rows at zero, only the player's cell
			// keeps any space.
			LeftColumn.Width = 0;
			UpperRow.Height = 0;
			LowerRow.Height = 0;
			PaddingLeftColumn.Width = 0;
			PaddingRightColumn.Width = 0;
			VideoPlayer.IsFullScreen = true;

			if (BindingContext is TvChannelsPageViewModel vm)
			{
				vm.SetCinemaMode(true);
			}
		}

		void Scroll(object sender, EventArgs e)
		{
			// Any exception while scrolling is caught and dropped, so it does not reach the view
			// model that raised the event.
			try
			{
				if (CategoryListView.SelectedItem != null)
				{
					CategoryListView.ScrollTo(CategoryListView.SelectedItem, ScrollToPosition.Center, false);
				}

				if (ChannelListView.SelectedItem != null)
				{
					ChannelListView.ScrollTo(ChannelListView.SelectedItem, ScrollToPosition.Center, false);
				}
			}
			catch (Exception)
			{
			}
		}

		protected override bool OnBackButtonPressed()
		{
			// In fullscreen, Back only leaves fullscreen and returns true to consume the press;
			// otherwise the default back handling runs.
			if (_isFullScreen)
			{
				ToggleFullscreen();

				return true;
			}

			return base.OnBackButtonPressed();
		}

		void OnTapped(object sender, EventArgs e)
		{
			ToggleFullscreen();
		}

		void OnLabelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName != "Text")
			{
				return;
			}

			var lbl = ((Label) sender);

			// The label is hidden only when its text is exactly empty; a null text still leaves it
			// visible.
			lbl.IsVisible = lbl.Text != "";
		}

		void OnAddToFavouritesClicked(object sender, EventArgs e)
		{
			if (!(BindingContext is ChannelsPageViewModel vm))
			{
				return;
			}

			var menuItem = ((MenuItem) sender);
			vm.AddToFavourites((Channel) menuItem.CommandParameter);
		}

		void OnResume(object obj)
		{
			// A new player replaces the one removed in OnSleep, so the tap gesture and the two-way
			// source binding must be set up again on it.
			VideoPlayer = new MediaPlaying.Controls.VideoPlayerView();

			var gestureRecognizer = new TapGestureRecognizer();

			gestureRecognizer.Tapped += OnTapped;
			VideoPlayer.GestureRecognizers.Add(gestureRecognizer);

			if (BindingContext is TvChannelsPageViewModel vm)
			{
				var binding = new Binding
				{
					Source = vm,
					Path = "SelectedChannel.DirectSource",
					Mode = BindingMode.TwoWay,
					UpdateSourceEventName = "OnPropertyChanged"
				};

				VideoPlayer.SetBinding(Controls.VideoPlayerView.VideoSourceProperty, binding);
				// Minimize also resets the fullscreen flag, so the page always resumes in the
				// normal layout.
				Minimize();
				// This assigns the current source back to itself after the new binding exists. With
				// focus on the categories no channel is selected, and there is nothing to assign.
				if (vm.SelectedChannel != null)
					vm.SelectedChannel.DirectSource = vm.SelectedChannel.DirectSource;
			}

			// The new player goes back into column 2, row 1 of the grid.
			MyGrid.Children.Add(VideoPlayer, 2, 1);
		}

		void OnSleep(object obj)
		{
			// Removes the current player by its index. OnResume then adds a new one in its place.
			MyGrid.Children.RemoveAt(MyGrid.Children.IndexOf(VideoPlayer));
		}
	}
}
