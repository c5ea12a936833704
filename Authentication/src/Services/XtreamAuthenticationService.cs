/*
 * Logs in by calling the server's panel API with the credentials in the query string and returning
 * the parsed login info. The user sees an alert both when the server reports the user as not
 * logged in and when anything throws. Callers therefore only need to check the returned object.
 */
using Prism.Services;
using Shared.Models.Helpers;
using Shared.Models.Interfaces;
using Shared.Models.Models;
using Shared.Models.Resources;
using System;
using System.Threading.Tasks;

namespace Authentication.Services
{
    public class XtreamAuthenticationService : IAuthenticationService
    {
        private readonly IHttpService _httpService;

        private readonly IPageDialogService _pageDialogService;

        public XtreamAuthenticationService(IHttpService httpService,
            IPageDialogService pageDialogService)
        {
            _httpService = httpService;
            _pageDialogService = pageDialogService;
        }

        public async Task<LoginInfo> LoginAsync(string username, string password)
        {
            try
            {
                // The server and port come from Settings. Null credentials are sent as empty
                // values, and escaping keeps characters such as & or = from breaking the query.
                var address = "http://" + Settings.ServerAddress + ":" + Settings.Port
                              + "/panel_api.php?username=" + Uri.EscapeDataString(username ?? "")
                              + "&password=" + Uri.EscapeDataString(password ?? "");
                var loginInfo = await _httpService.GetAsync<LoginInfo>(address);

                if (!loginInfo.IsLoggedIn)
                    await _pageDialogService.DisplayAlertAsync(AppResources.ErrorLoginMessageBox_Title_LoginFailed,
                        AppResources.AuthenticationError_WrongUsernamePassword, AppResources.ErrorLoginMessageBox_Button_OK);

                return loginInfo;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                // Exceptions end here, including network failures passed up from the HTTP service.
                // The caller still receives an object with UserInfo set instead of an exception.
                await _pageDialogService.DisplayAlertAsync(AppResources.ErrorLoginMessageBox_Title_LoginFailed,
                    AppResources.AuthenticationError_LoginFailed, AppResources.ErrorLoginMessageBox_Button_OK);

                // return empty login info
                return new LoginInfo
                {
                    UserInfo = new UserInfo
                    {
                        Auth = 0
                    }
                };
            }
        }
    }
}
