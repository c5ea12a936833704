// Plain stand-in for Xamarin.Forms' Android platform, written from what MainActivity calls:
// Forms.Init and FormsApplicationActivity. It shows the app's pages as the platform does (their
// appearing, disappearing, size, back button, focus and alerts) and draws nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        /// <summary>
        /// Sets the platform services, the system resources and the idiom (TV on a television).
        /// </summary>
        public static void Init(Activity activity, Bundle bundle)
        {
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo(activity);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            var uiModeManager = (UiModeManager)activity.GetSystemService(Context.UiModeService);
            // The platform's Init also picks Tablet when the smallest screen width is 600 dp or
            // more; here anything that is not a television is a Phone.
            Device.SetIdiom(uiModeManager.CurrentModeType == UiMode.TypeTelevision ? TargetIdiom.TV : TargetIdiom.Phone);
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsApplicationActivity : Activity
    {
        private readonly HashSet<VisualElement> _hooked = new HashSet<VisualElement>();
        private Page _shownMainPage;
        private bool _paused;

        public Application Application { get; private set; }

        /// <summary>
        /// The last item each list was asked to scroll to.
        /// </summary>
        public Dictionary<ListView, object> ScrollTargets { get; } = new Dictionary<ListView, object>();

        /// <summary>
        /// The page on top: the last modal page, else the main page.
        /// </summary>
        public Page TopPage => Application.MainPage?.Navigation.ModalStack.LastOrDefault() ?? Application.MainPage;

        public void LoadApplication(Application application)
        {
            Application = application;
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    ShowMainPage();
            };
            application.ModalPushing += (sender, e) => TopPage.SendDisappearing();
            application.ModalPushed += (sender, e) => Show(e.Modal);
            application.ModalPopping += (sender, e) => e.Modal.SendDisappearing();
            application.ModalPopped += (sender, e) => Show(TopPage);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                // Alerts are only printed and answered false at once, where the platform shows a
                // dialog and waits for the user.
                Console.WriteLine($"alert: {alert.Title} | {alert.Message} | [{alert.Cancel}]");
                alert.SetResult(false);
            });
            ShowMainPage();
        }

        public override void OnBackPressed()
        {
            if (TopPage?.SendBackButtonPressed() == true)
                return;
            base.OnBackPressed();
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            foreach (var page in Application.MainPage.Navigation.ModalStack.Concat(new[] { Application.MainPage }))
                LayOut(page);
        }

        protected override void OnPause()
        {
            _paused = true;
            Application.SendSleep();
        }

        protected override void OnResume()
        {
            if (_paused)
                Application.SendResume();
            _paused = false;
        }

        private void ShowMainPage()
        {
            _shownMainPage?.SendDisappearing();
            _shownMainPage = Application.MainPage;
            if (_shownMainPage != null)
                Show(_shownMainPage);
        }

        private void Show(Page page)
        {
            Hook(page);
            page.DescendantAdded += (sender, e) => Hook(e.Element);
            foreach (var element in ((IElementController)page).Descendants())
                Hook(element);
            LayOut(page);
            Console.WriteLine("page: " + page.GetType().Name);
            page.SendAppearing();
        }

        private void LayOut(Page page)
        {
            page.Layout(new Rectangle(0, 0, Configuration.ScreenWidthDp, Configuration.ScreenHeightDp));
        }

        /// <summary>
        /// Does for a view what its renderer would: enables it, gives it focus on request and keeps
        /// a list's scroll target.
        /// </summary>
        private void Hook(Element element)
        {
            if (!(element is VisualElement view) || !_hooked.Add(view))
                return;
            view.IsPlatformEnabled = true;
            view.FocusChangeRequested += OnFocusChangeRequested;
            if (view is ListView listView)
                listView.ScrollToRequested += (sender, e) => ScrollTargets[listView] = ((ITemplatedItemsListScrollToRequestedEventArgs)e).Item;
        }

        /// <summary>
        /// One view has focus at a time.
        /// </summary>
        private void OnFocusChangeRequested(object sender, VisualElement.FocusRequestArgs args)
        {
            var view = (VisualElement)sender;
            if (args.Focus)
            {
                foreach (var focused in _hooked.Where(v => v.IsFocused && v != view).ToList())
                    SetFocused(focused, false);
            }
            SetFocused(view, args.Focus);
            args.Result = true;
        }

        private static void SetFocused(VisualElement view, bool isFocused)
        {
            ((IElementController)view).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, isFocused);
        }
    }

    internal class AndroidDeviceInfo : DeviceInfo
    {
        private readonly Context _context;

        public AndroidDeviceInfo(Context context)
        {
            _context = context;
        }

        public override Size PixelScreenSize => ScaledScreenSize;

        public override Size ScaledScreenSize => new Size(_context.Configuration.ScreenWidthDp, _context.Configuration.ScreenHeightDp);

        /// <summary>
        /// Always 1, so pixels equal dp here; the platform uses the display's density.
        /// </summary>
        public override double ScalingFactor => 1;
    }

    internal class SystemResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// Gives an empty dictionary, where the platform fills in its system styles such as those
        /// under Device.Styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// Ticks animations about sixty times a second on the main thread.
    /// </summary>
    internal class AndroidTicker : Ticker
    {
        private Timer _timer;

        protected override void EnableTimer()
        {
            _timer = new Timer(state => Looper.MainLooper.Post(() => SendSignals()), null, 0, 16);
        }

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }

    internal class AndroidPlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => !Looper.MainLooper.IsCurrentThread;

        /// <summary>
        /// Always Unspecified, where the platform reports Light or Dark from the device's night
        /// mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => Looper.MainLooper.Post(action);

        public Ticker CreateTicker() => new AndroidTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
            throw new NotSupportedException("The stand-in device loads no streams.");

        public IIsolatedStorageFile GetUserStoreForApplication() =>
            throw new NotSupportedException("The stand-in device has no isolated storage.");

        public void OpenUriAction(Uri uri) => throw new NotSupportedException("The stand-in device opens no addresses.");

        /// <summary>
        /// Calls back on the main thread after each interval while the callback returns true.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(state => Looper.MainLooper.Post(() =>
            {
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    timer.Dispose();
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication() => throw new NotSupportedException("An activity finishes itself.");

        /// <summary>
        /// Nothing is drawn, so every view measures the same.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(100, 40));
    }
}
