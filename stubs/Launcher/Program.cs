// The host's part, as Android would play it: starts MainActivity (--tv for a television), relays
// one command a line from standard input (keys of the remote, touches, typing, rotation, leaving
// and coming back) and prints what the screen shows when asked.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Garnolio.IPTV.Droid;
using Xamarin.Forms;

namespace Launcher
{
    public static partial class Program
    {
        private static readonly Dictionary<string, Keycode> Keys = new Dictionary<string, Keycode>
        {
            ["up"] = Keycode.DpadUp, ["down"] = Keycode.DpadDown, ["left"] = Keycode.DpadLeft,
            ["right"] = Keycode.DpadRight, ["center"] = Keycode.DpadCenter, ["enter"] = Keycode.Enter,
            ["back"] = Keycode.Back, ["del"] = Keycode.Del, ["chup"] = Keycode.ChannelUp, ["chdown"] = Keycode.ChannelDown
        };

        private static MainActivity _activity;

        public static void Main(string[] args)
        {
            var configuration = args.Contains("--tv")
                ? new Configuration { UiMode = UiMode.TypeTelevision, ScreenWidthDp = 960, ScreenHeightDp = 540 }
                : new Configuration();
            Looper.MainLooper.Run(() =>
            {
                _activity = new MainActivity { Configuration = configuration };
                _activity.PerformCreate(null);
                _activity.PerformResume();
            });

            string line;
            // Unlike a device, the session also ends when standard input ends, even while the
            // activity is still open.
            while (!_activity.IsFinishing && (line = Console.ReadLine()) != null)
            {
                if (!string.IsNullOrWhiteSpace(line))
                    Looper.MainLooper.Run(() => Execute(line.Trim()));
            }
            if (_activity.IsFinishing)
                Console.WriteLine("The app is closed.");
        }

        private static void Execute(string line)
        {
            var words = line.Split(' ');
            var rest = line.Substring(words[0].Length).Trim();
            switch (words[0])
            {
                case "yellow":
                    _activity.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, Keycode.DpadCenter));
                    _activity.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, Keycode.DpadCenter, KeyEventFlags.LongPress));
                    _activity.DispatchKeyEvent(new KeyEvent(KeyEventActions.Up, Keycode.DpadCenter, KeyEventFlags.Canceled));
                    break;
                case "type":
                    var input = Descendants(_activity.TopPage).OfType<InputView>().FirstOrDefault(v => v.IsFocused);
                    if (input == null)
                        Console.WriteLine("Nothing takes typing: no entry or search bar has focus.");
                    else
                        input.Text += rest;
                    break;
                case "tap" when words.Length > 1:
                    Tap(words[1], string.Join(" ", words.Skip(2)));
                    break;
                case "hold" when words.Length > 3:
                    Hold(words[1], string.Join(" ", words.Skip(2)));
                    break;
                case "rotate":
                    var current = _activity.Configuration;
                    // Only width and height are swapped before OnConfigurationChanged is called.
                    // Android's own rotation also changes the configuration's orientation and,
                    // unless the activity handles the change, recreates the activity.
                    _activity.OnConfigurationChanged(new Configuration
                    {
                        UiMode = current.UiMode, ScreenWidthDp = current.ScreenHeightDp, ScreenHeightDp = current.ScreenWidthDp
                    });
                    break;
                case "sleep":
                    _activity.PerformPause();
                    break;
                case "resume":
                    _activity.PerformResume();
                    break;
                case "show":
                    Show();
                    break;
                default:
                    if (Keys.TryGetValue(words[0], out var keycode) && words.Length == 1)
                        Press(keycode);
                    else if (line.Length == 1 && char.IsLetterOrDigit(line[0]))
                        Press(char.IsDigit(line[0]) ? Keycode.Num0 + (line[0] - '0') : Keycode.A + (char.ToLower(line[0]) - 'a'));
                    else
                        Console.WriteLine("Unknown command: " + line);
                    break;
            }
        }

        private static void Press(Keycode keycode)
        {
            _activity.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, keycode));
            _activity.DispatchKeyEvent(new KeyEvent(KeyEventActions.Up, keycode));
        }
    }
}
