// Stand-in for Prism's page navigation (Prism.Navigation) and dialogs (Prism.Services), written
// from this project's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Ioc;
using Unity.Resolution;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public interface INavigationParameters
    {
    }

    public class NavigationParameters : Dictionary<string, object>, INavigationParameters
    {
    }

    public interface INavigationAware
    {
        void OnNavigatedTo(INavigationParameters parameters);

        void OnNavigatedFrom(INavigationParameters parameters);
    }

    public interface INavigationService
    {
        Task NavigateAsync(string name);
    }

    public class PageNavigationService : INavigationService
    {
        private readonly UnityContainerExtension _container;

        public PageNavigationService(UnityContainerExtension container)
        {
            _container = container;
        }

        /// <summary>
        /// The page this service belongs to; null for the application's own service.
        /// </summary>
        public Page Page { get; set; }

        /// <summary>
        /// The page on top: the last modal page, else the main page.
        /// </summary>
        public static Page TopPage
        {
            get
            {
                var mainPage = Application.Current?.MainPage;
                return mainPage?.Navigation.ModalStack.LastOrDefault() ?? mainPage;
            }
        }

        /// <summary>
        /// The first page becomes the main page; later ones are pushed modally over the page on top.
        /// </summary>
        public async Task NavigateAsync(string name)
        {
            if (!_container.Pages.TryGetValue(name, out var registration))
                throw new ArgumentException($"No page is registered for navigation under the name '{name}'.", nameof(name));

            var page = (Page)_container.Resolve(registration.View);
            if (registration.ViewModel != null)
            {
                var pageNavigation = new PageNavigationService(_container) { Page = page };
                page.BindingContext = _container.Resolve(registration.ViewModel,
                    new DependencyOverride<INavigationService>(pageNavigation));
            }

            var parameters = new NavigationParameters();
            var fromPage = Page ?? TopPage;
            (fromPage?.BindingContext as INavigationAware)?.OnNavigatedFrom(parameters);
            if (fromPage == null)
                Application.Current.MainPage = page;
            else
                await Application.Current.MainPage.Navigation.PushModalAsync(page);
            (page.BindingContext as INavigationAware)?.OnNavigatedTo(parameters);
        }
    }
}

namespace Prism.Services
{
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);
    }

    public class PageDialogService : IPageDialogService
    {
        /// <summary>
        /// Shows the alert of the page on top.
        /// </summary>
        public Task DisplayAlertAsync(string title, string message, string cancelButton)
        {
            return Navigation.PageNavigationService.TopPage.DisplayAlert(title, message, cancelButton);
        }
    }
}
