/*
 * Hosts a Prism-based Xamarin.Forms app on Android and routes remote-control keys to it. OnCreate
 * decides whether the device counts as a TV, builds the app and keeps its container, then starts
 * MainActivityService with the resolved event aggregator. Key events go to the IKeyListener from
 * that container through RemoteKeysService. Centre and Enter are reported on key up for a short
 * press, or as ProgYellow for a long press. A "fullScreen" message switches the window in and out
 * of full screen.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Prism;
using Prism.Ioc;
using Xamarin.Forms.Platform.Android;
using Shared.Droid.Services;
using Shared.Models.Helpers;
using Xamarin.Forms;
using Android.Views;
using Shared.Models;
using Android.Content.Res;
using Prism.Events;

namespace Garnolio.IPTV.Droid
{
    /// <summary>
    /// Rotation and screen-size changes are handled in place, so the activity and its container are
    /// not recreated.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MainActivity : FormsApplicationActivity
    {
        private IContainerProvider _container;
        private IEventAggregator _eventAggregator;
        /// <summary>
        /// Set only in OnCreate; OnKeyUp uses it to decide whether D-pad and channel key ups are
        /// consumed.
        /// </summary>
        private bool _isTv;
        private MainActivityService _mainActivityService;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            global::Xamarin.Forms.Forms.Init(this, bundle);

            // A tablet is treated the same as a television here, for both the field and
            // Settings.IsTv.
            if (((UiModeManager)GetSystemService(UiModeService)).CurrentModeType == UiMode.TypeTelevision ||
                Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet ||
                Xamarin.Forms.Device.Idiom == TargetIdiom.TV)
            {
                _isTv = true;
                Settings.IsTv = true;
            }
            else
            {
                Settings.IsTv = false;
            }

            // The container is read before LoadApplication, but nothing is resolved from it until
            // afterwards.
            var app = new Core.App(new AndroidInitializer());
            _container = app.Container;

            LoadApplication(app);
            _eventAggregator = _container.Resolve<IEventAggregator>();
            _mainActivityService = new MainActivityService(this);
            _mainActivityService.Init(_eventAggregator);

            MessagingCenter.Instance.Subscribe<object, bool>(this, "fullScreen", OnCinemaModeEvent);
        }

        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            IKeyListener keyListener;

            // A short press of Centre or Enter reaches the listener here, because OnKeyDown only
            // starts tracking for these keys.
            if (keyCode == Keycode.DpadCenter || keyCode == Keycode.Enter)
            {
                if (!e.IsCanceled)
                {
                    keyListener = _container.Resolve<IKeyListener>();

                    RemoteKeysService.OnKeyDown(keyCode, keyListener);
                    return true;
                }
            }

            if (!_isTv)
                return base.OnKeyUp(keyCode, e);

            switch (e.KeyCode)
            {
                case Keycode.DpadUp:
                case Keycode.DpadDown:
                case Keycode.DpadLeft:
                case Keycode.DpadRight:
                case Keycode.ChannelUp:
                case Keycode.ChannelDown:
                    // On a TV these key ups are swallowed, because their key downs were already
                    // passed to the listener in OnKeyDown.
                    return true;
            }

            return base.OnKeyUp(keyCode, e);
        }

        public override bool OnKeyLongPress(Keycode keyCode, KeyEvent e)
        {
            switch (keyCode)
            {
                case Keycode.DpadCenter:
                case Keycode.Enter:
                    // A long press is passed on as a yellow programme key through OnKeyDown, with
                    // the original event.
                    OnKeyDown(Keycode.ProgYellow, e);
                    return true;
            }

            return base.OnKeyLongPress(keyCode, e);
        }

        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            var keyListener = _container.Resolve<IKeyListener>();

            if (keyCode == Keycode.DpadCenter || keyCode == Keycode.Enter)
            {
                // Tracking is what lets Android later call OnKeyLongPress for this key.
                e.StartTracking();
                return true;
            }

            // The base handler runs once, before the listener sees the key, and its answer is
            // returned.
            var handled = base.OnKeyDown(keyCode, e);
            RemoteKeysService.OnKeyDown(keyCode, keyListener);

            return handled;
        }

        private void OnCinemaModeEvent(object sender, bool cenimaMode)
        {
            // Cinema mode also keeps the screen on; leaving it clears both flags.
            if (cenimaMode)
            {
                Window.AddFlags(WindowManagerFlags.Fullscreen);
                Window.AddFlags(WindowManagerFlags.KeepScreenOn);
            }
            else
            {
                Window.ClearFlags(WindowManagerFlags.Fullscreen);
                Window.ClearFlags(WindowManagerFlags.KeepScreenOn);
            }
        }
    }

    public class AndroidInitializer : IPlatformInitializer
    {
        /// <summary>
        /// Registers nothing for this platform.
        /// </summary>
        public void RegisterTypes(IContainerRegistry container)
        {
        }
    }
}
