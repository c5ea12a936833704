/*
 * Runs a TV sign-in page whose remote-control movement keys are handled through a shared key
 * listener. The constructor builds the controls and keeps a fixed order of focusable views, and
 * appearing and disappearing hook and unhook the key callback.
 */
using Authentication.Controls;
using Prism.Ioc;
using Shared.Models.Enums;
using Shared.Models.Helpers;
using Shared.Models.Interfaces;
using Shared.Models.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;

namespace Authentication.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TvLoginPage : ContentPage
    {
        private readonly List<View> _focusableViews;
        private readonly IKeyListener _keyListener;
		public TvLoginPage (IKeyListener keyListener)
		{
		    _keyListener = keyListener;
            InitializeComponent ();
		    BackgroundImage = new Theme().SubscriptionPageBackground;

            // This must come after InitializeComponent, which creates the named controls; running
            // it earlier would fill the list with nulls.
            _focusableViews = new List<View>(GetFocusableViews());
		}

        public List<View> GetFocusableViews()
        {
            return new List<View>
            {
                EmailAddress.FocusButton,
                Password.FocusButton,
                SwitchRememberPassword,
                SignInButton
            };
        }

        protected override void OnAppearing()
        {
            SignInButton.Focus();
            _keyListener.DoMovementKeyRecieved = DoMovementKeyRecieved;
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            SignInButton.Unfocus();
            // Clearing the callback stops movement keys from reaching this page once another page
            // is showing.
            _keyListener.DoMovementKeyRecieved = null;
            base.OnDisappearing();
        }

        private void DoMovementKeyRecieved(MovementKey movementKey)
        {
            // Each key press passes the listener the view order fixed in the constructor.
            _keyListener.MoveSelection(movementKey, MovementKey.Down, MovementKey.None, _focusableViews);
        }

        /// <summary>
        /// Focused views draw at full opacity and unfocused ones at 0.6, so focus shows on screen.
        /// </summary>
        private void OnSwitchFocused(object o, FocusEventArgs args)
	    {
	        if (o is View view)
	            view.Opacity = 1;
	    }
	    private void OnSwitchUnfocused(object o, FocusEventArgs args)
	    {
	        if (o is View view)
	            view.Opacity = 0.6;
	    }
    }
}
