// Plain stand-in for the Android device, written from what MainActivity and Shared.Droid.Services
// call: one main thread, an activity's life cycle and keys, its window's flags and the UI mode.
// It draws nothing.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.OS
{
    public class Bundle
    {
    }

    /// <summary>
    /// The main thread: runs posted work one item at a time, in order, and is the synchronization
    /// context of the code that runs on it.
    /// </summary>
    public sealed class Looper : SynchronizationContext
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _thread;

        private Looper()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        public static Looper MainLooper { get; } = new Looper();

        public bool IsCurrentThread => Thread.CurrentThread == _thread;

        public void Post(Action action) => _queue.Add(action);

        public override void Post(SendOrPostCallback callback, object state) => Post(() => callback(state));

        public override void Send(SendOrPostCallback callback, object state) => Run(() => callback(state));

        /// <summary>
        /// Runs the action on the main thread and waits for it; what it throws is thrown here.
        /// </summary>
        public void Run(Action action)
        {
            if (IsCurrentThread)
            {
                action();
                return;
            }
            var done = new TaskCompletionSource<bool>();
            Post(() =>
            {
                try
                {
                    action();
                    done.SetResult(true);
                }
                catch (Exception exception)
                {
                    done.SetException(exception);
                }
            });
            done.Task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// An exception that nothing catches on the main thread ends the process, as on Android.
        /// </summary>
        private void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception exception)
                {
                    Console.Error.WriteLine("FATAL EXCEPTION: main\n" + exception);
                    Environment.Exit(1);
                }
            }
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }
}

namespace Android.Content.Res
{
    public enum UiMode
    {
        TypeNormal = 1,
        TypeTelevision = 4
    }

    /// <summary>
    /// The device's configuration: its UI mode and its screen in density-independent pixels.
    /// </summary>
    public class Configuration
    {
        public UiMode UiMode { get; set; } = UiMode.TypeNormal;

        public int ScreenWidthDp { get; set; } = 360;

        public int ScreenHeightDp { get; set; } = 640;
    }
}

namespace Android.Content
{
    public class Context
    {
        public const string UiModeService = "uimode";

        public Configuration Configuration { get; set; } = new Configuration();

        public virtual object GetSystemService(string name)
        {
            return name == UiModeService ? new App.UiModeManager(Configuration.UiMode) : null;
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public class UiModeManager
    {
        public UiModeManager(UiMode currentModeType)
        {
            CurrentModeType = currentModeType;
        }

        public UiMode CurrentModeType { get; }
    }

    /// <summary>
    /// The host calls the Perform methods and DispatchKeyEvent on the main thread, as Android's
    /// activity thread does.
    /// </summary>
    public class Activity : Context
    {
        private Keycode? _trackedKey;

        public Window Window { get; } = new Window();

        public bool IsFinishing { get; private set; }

        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        public void PerformPause() => OnPause();

        public void PerformResume() => OnResume();

        /// <summary>
        /// A down event of a key whose first down started tracking, sent as a long press, goes to
        /// OnKeyLongPress; other down events to OnKeyDown, up events to OnKeyUp.
        /// </summary>
        public bool DispatchKeyEvent(KeyEvent e)
        {
            if (e.Action == KeyEventActions.Up)
                return OnKeyUp(e.KeyCode, e);
            if (e.IsLongPress)
                return _trackedKey == e.KeyCode && OnKeyLongPress(e.KeyCode, e);

            var handled = OnKeyDown(e.KeyCode, e);
            _trackedKey = e.IsTracking ? e.KeyCode : (Keycode?)null;
            return handled;
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
            Configuration = newConfig;
        }

        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode != Keycode.Back)
                return false;
            e.StartTracking();
            return true;
        }

        public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            if (keyCode != Keycode.Back)
                return false;
            if (!e.IsCanceled)
                OnBackPressed();
            return true;
        }

        public virtual bool OnKeyLongPress(Keycode keyCode, KeyEvent e) => false;

        public virtual void OnBackPressed() => Finish();

        public void Finish() => IsFinishing = true;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnResume()
        {
        }
    }
}

namespace Android.Views
{
    /// <summary>
    /// Android's key codes for the keys a remote or keyboard sends here.
    /// </summary>
    public enum Keycode
    {
        Back = 4,
        Num0 = 7, Num1, Num2, Num3, Num4, Num5, Num6, Num7, Num8, Num9,
        DpadUp = 19,
        DpadDown = 20,
        DpadLeft = 21,
        DpadRight = 22,
        DpadCenter = 23,
        A = 29, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Enter = 66,
        Del = 67,
        ChannelUp = 166,
        ChannelDown = 167,
        ProgYellow = 185
    }

    public enum KeyEventActions
    {
        Down,
        Up
    }

    [Flags]
    public enum KeyEventFlags
    {
        None = 0,
        Canceled = 0x20,
        LongPress = 0x80,
        Tracking = 0x200
    }

    public class KeyEvent
    {
        public KeyEvent(KeyEventActions action, Keycode code, KeyEventFlags flags = KeyEventFlags.None)
        {
            Action = action;
            KeyCode = code;
            Flags = flags;
        }

        public KeyEventActions Action { get; }

        public Keycode KeyCode { get; }

        public KeyEventFlags Flags { get; private set; }

        public bool IsCanceled => Flags.HasFlag(KeyEventFlags.Canceled);

        public bool IsLongPress => Flags.HasFlag(KeyEventFlags.LongPress);

        public bool IsTracking => Flags.HasFlag(KeyEventFlags.Tracking);

        public void StartTracking() => Flags |= KeyEventFlags.Tracking;
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 0x80,
        Fullscreen = 0x400
    }

    public class Window
    {
        public WindowManagerFlags Flags { get; private set; }

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
    }
}
