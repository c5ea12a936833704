using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using PanelServer;
using Xunit.Sdk;

namespace GarnolioIPTV.Tests
{
    /// <summary>
    /// The launcher as a person runs it (README's start command), with its own settings folder and
    /// pointed at the panel stand-in through http_proxy.
    /// </summary>
    public sealed class LauncherSession : IDisposable
    {
        public static readonly int PanelPort = ((IPEndPoint)Panel.Start(0).LocalEndpoint).Port;

        private readonly Process _process;
        private readonly StringBuilder _output = new StringBuilder();
        private int _read;

        public LauncherSession(string dataHome, bool tv = false, int? proxyPort = null)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Launcher.dll") + (tv ? " --tv" : ""))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            start.Environment["XDG_DATA_HOME"] = dataHome;
            start.Environment["http_proxy"] = $"http://127.0.0.1:{proxyPort ?? PanelPort}";
            _process = Process.Start(start);
            _process.OutputDataReceived += (sender, e) => { lock (_output) _output.AppendLine(e.Data); };
            _process.ErrorDataReceived += (sender, e) => { lock (_output) _output.AppendLine(e.Data); };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
        }

        public static string NewDataHome() => Directory.CreateTempSubdirectory("garnolio-settings").FullName;

        /// <summary>
        /// Starts a phone session with fresh settings and signs in as the panel's alice.
        /// </summary>
        public static LauncherSession SignedInPhone(string dataHome = null)
        {
            var session = new LauncherSession(dataHome ?? NewDataHome());
            session.Send("tap EmailAddress", "type alice", "tap Password", "type alice-pass", "tap SignInButton");
            session.WaitFor("page: MobileChannelsPage");
            return session;
        }

        public void Send(params string[] lines)
        {
            foreach (var line in lines)
                _process.StandardInput.WriteLine(line);
        }

        /// <summary>
        /// Waits until what was printed since the last wait holds the text, and returns that part.
        /// </summary>
        public string WaitFor(string text, int seconds = 30)
        {
            var deadline = DateTime.UtcNow.AddSeconds(seconds);
            var exited = false;
            while (true)
            {
                lock (_output)
                {
                    var unread = _output.ToString(_read, _output.Length - _read);
                    var index = unread.IndexOf(text, StringComparison.Ordinal);
                    if (index >= 0)
                    {
                        _read += index + text.Length;
                        return unread.Substring(0, index + text.Length);
                    }
                    if (exited || DateTime.UtcNow > deadline)
                        throw new XunitException($"No \"{text}\" in the launcher's output:\n{unread}");
                }
                if (_process.WaitForExit(50))
                {
                    _process.WaitForExit();
                    exited = true;
                }
            }
        }

        /// <summary>
        /// What `show` prints, up to and with the window's line.
        /// </summary>
        public string Show()
        {
            Send("show");
            return WaitFor("  window:") + WaitFor("\n");
        }

        /// <summary>
        /// Shows the screen until it holds the text: the app may still be at work.
        /// </summary>
        public string ShowUntil(string text, int seconds = 20)
        {
            var deadline = DateTime.UtcNow.AddSeconds(seconds);
            string screen;
            while (!(screen = Show()).Contains(text) && DateTime.UtcNow < deadline)
                Thread.Sleep(100);
            return screen;
        }

        public void Dispose()
        {
            _process.StandardInput.Close();
            if (!_process.WaitForExit(5000))
                _process.Kill(true);
            _process.Dispose();
        }
    }
}
