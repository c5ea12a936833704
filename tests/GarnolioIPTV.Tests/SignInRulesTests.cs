/*
 * Tests how LoginInfo reads the panel's JSON, what HttpService.GetAsync gives for answers that are
 * not that JSON, and how TranslateExtension looks up texts. The second test calls the launcher's
 * panel on LauncherSession.PanelPort and also runs its own raw TCP server on loopback.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Authentication.Services;
using Garnolio.IPTV.Droid;
using Newtonsoft.Json;
using Shared.Models.Helpers;
using Shared.Models.Models;
using Xunit;

namespace GarnolioIPTV.Tests
{
    /// <summary>
    /// The rules sign-in and the login page's texts rest on: reading the panel's answer, and
    /// TranslateExtension.
    /// </summary>
    public class SignInRulesTests
    {
        [Fact]
        public void ThePanelsAnswerSaysWhetherTheUserIsSignedInAndUntilWhen()
        {
            // auth 1 means signed in; exp_date, a string, gives an EndDate that the assert
            // compares in UTC.
            var answer = JsonConvert.DeserializeObject<LoginInfo>(@"{""user_info"":{""auth"":1,""exp_date"":""1830211200""}}");
            Assert.True(answer.IsLoggedIn);
            Assert.Equal(new DateTime(2027, 12, 31, 0, 0, 0, DateTimeKind.Utc), answer.UserInfo.EndDate?.ToUniversalTime());

            // auth 0 is not signed in, a null exp_date gives a null EndDate, and a LoginInfo built
            // without JSON is not signed in either.
            answer = JsonConvert.DeserializeObject<LoginInfo>(@"{""user_info"":{""auth"":0,""exp_date"":null}}");
            Assert.False(answer.IsLoggedIn);
            Assert.Null(answer.UserInfo.EndDate);
            Assert.False(new LoginInfo().IsLoggedIn);
        }

        [Fact]
        public async Task AnAnswerThatIsNotJsonReadsAsNotSignedIn()
        {
            // A path the panel does not serve still gives a LoginInfo, with no null and no
            // exception, and it reads as not signed in.
            var answer = await new HttpService().GetAsync<LoginInfo>($"http://127.0.0.1:{LauncherSession.PanelPort}/not_the_panel_api.php");
            Assert.False(answer.IsLoggedIn);

            // An error page that comes back with 200 OK
            var page = new TcpListener(IPAddress.Loopback, 0);
            page.Start();
            _ = Task.Run(async () =>
            {
                while (true)
                {
                    using var client = await page.AcceptTcpClientAsync();
                    var stream = client.GetStream();
                    await stream.ReadAsync(new byte[4096]);
                    await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 13\r\nConnection: close\r\n\r\n<html></html>"));
                }
            });
            // WaitAsync fails the test after ten seconds instead of letting a hung request block
            // it; stopping the listener makes the pending accept throw, which ends the loop.
            answer = await new HttpService().GetAsync<LoginInfo>($"http://127.0.0.1:{((IPEndPoint)page.LocalEndpoint).Port}/panel_api.php")
                .WaitAsync(TimeSpan.FromSeconds(10));
            page.Stop();
            Assert.False(answer.IsLoggedIn);
        }

        [Fact]
        public void TranslateReadsAppResourcesAndShowsAMissingKey()
        {
            // Forms.Init comes first so that Forms is set up for the Localize service and
            // TranslateExtension; the invariant culture selects the neutral resource texts.
            Xamarin.Forms.Forms.Init(new MainActivity(), null);
            new Shared.Droid.Services.Localize().SetLocale(CultureInfo.InvariantCulture);
            Assert.Equal("Sign in", new TranslateExtension { Text = "UserPasswordLoginView_LoginButton_Text" }.ProvideValue(null));
            // A key with no resource comes back as the key itself.
            Assert.Equal("No_Such_Key", new TranslateExtension { Text = "No_Such_Key" }.ProvideValue(null));
        }
    }
}
