/*
 * Prism module that registers the two login pages for navigation and maps the authentication and
 * HTTP service interfaces to concrete types; its initialization hook does nothing.
 */
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Authentication.Services;
using Authentication.ViewModels;
using Authentication.Views;
using Shared.Models.Interfaces;

namespace Authentication
{
    public class AuthenticationModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        /// <summary>
        /// Both login pages share LoginPageViewModel; neither sets its own BindingContext.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<TvLoginPage, LoginPageViewModel>();
            containerRegistry.RegisterForNavigation<MobileLoginPage, LoginPageViewModel>();
            // Register rather than RegisterSingleton, so each resolve creates a new instance
            // instead of sharing one.
            containerRegistry.Register<IAuthenticationService, XtreamAuthenticationService>();
            containerRegistry.Register<IHttpService, HttpService>();
        }
    }
}
