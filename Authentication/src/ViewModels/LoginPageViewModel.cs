/*
 * Backs the login page. The username and password start from Settings, and the login command is
 * allowed only when both are filled and the page is neither busy nor locked. A successful login
 * saves the credentials and login info, then navigates to a channels page. Leaving the page locks
 * the command and returning unlocks it, so a login cannot start from a page that is no longer
 * shown.
 */
using Authentication.Services;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Shared.Models.Helpers;

namespace Authentication.ViewModels
{
    public class LoginPageViewModel : BaseViewModel
    {
        private readonly IAuthenticationService _authenticationService;
        private bool _isButtonLocked;
        private string _password;
        private string _username;

        public LoginPageViewModel(INavigationService navigationService,
            IAuthenticationService authenticationService, IEventAggregator eventAggregator) :
            base(navigationService, eventAggregator)
        {
            _authenticationService = authenticationService;
            // The command must exist before Username and Password are assigned below, because
            // their setters call RaiseCanExecuteChanged on it.
            LoginCommand = new DelegateCommand(Login, CanLogin);
            Username = Settings.Username;
            Password = Settings.Password;
        }

        public string Username
        {
            get => _username;
            // No PropertyChanged is raised here; the setter only asks the command to check
            // CanLogin again.
            set
            {
                _username = value;
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Reads and writes Settings directly, so the value is kept in Settings and not in this
        /// view model.
        /// </summary>
        public bool IsRememberPassword
        {
            get => Settings.IsRememberPassword;
            set => Settings.IsRememberPassword = value;
        }

        public DelegateCommand LoginCommand { get; set; }
        public DelegateCommand SettingsCommand { get; set; }

        public bool IsButtonLocked
        {
            get => _isButtonLocked;
            private set
            {
                SetProperty(ref _isButtonLocked, value);
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        private async void Login()
        {
            IsBusy = true;

            // LoginAsync shows its own alert on failure, so a failed login just stays on this page
            // and clears IsBusy below.
            var loginInfo = await _authenticationService.LoginAsync(Username, Password);

            // if user is logged in, navigate to channels page
            if (loginInfo.IsLoggedIn)
            {
                //save current username
                Settings.Username = Username;

                // saving password only in case remember password checkbox has been marked, else forgetting it
                Settings.Password = IsRememberPassword ? Password : string.Empty;

                // save login parameters
                Settings.LoginInfo = loginInfo;

                // Move to next page depending on device type
                if (Settings.IsTv)
                    await NavigationService.NavigateAsync("TvChannelsPage");
                else
                    await NavigationService.NavigateAsync("MobileChannelsPage");
            }

            IsBusy = false;
        }

        /// <summary>
        /// For example, a saved username with an empty password keeps the command disabled until a
        /// password is typed.
        /// </summary>
        private bool CanLogin()
        {
            return !string.IsNullOrEmpty(Username)
                && !string.IsNullOrEmpty(Password) && !IsBusy && !IsButtonLocked;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            IsButtonLocked = false;
            base.OnNavigatedTo(parameters);
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            IsButtonLocked = true;
            base.OnNavigatedFrom(parameters);
        }
    }
}
