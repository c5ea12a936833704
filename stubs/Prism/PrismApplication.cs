// Stand-in for Prism's Unity-based application (Prism.Unity.PrismApplication) and its platform
// initializer, written from this project's callers.
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }
}

namespace Prism.Unity
{
    public abstract class PrismApplication : Application
    {
        /// <summary>
        /// Builds the container, registers the platform's, the app's and each module's types,
        /// initializes the modules in catalog order, then calls OnInitialized.
        /// </summary>
        protected PrismApplication(IPlatformInitializer platformInitializer)
        {
            var container = new UnityContainerExtension();
            var moduleCatalog = new ModuleCatalog();
            Container = container;
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.Register<INavigationService, PageNavigationService>();
            container.Register<IPageDialogService, PageDialogService>();
            container.RegisterInstance<IModuleCatalog>(moduleCatalog);

            platformInitializer?.RegisterTypes(container);
            RegisterTypes(container);
            ConfigureModuleCatalog(moduleCatalog);
            foreach (var moduleType in moduleCatalog.Modules)
            {
                var module = (IModule)container.Resolve(moduleType);
                module.RegisterTypes(container);
                module.OnInitialized(container);
            }

            NavigationService = container.Resolve<INavigationService>();
            ModalPopped += (sender, e) =>
            {
                // a page that back pops is navigated from, and the page it uncovers navigated to
                var parameters = new NavigationParameters();
                (e.Modal.BindingContext as INavigationAware)?.OnNavigatedFrom(parameters);
                (PageNavigationService.TopPage?.BindingContext as INavigationAware)?.OnNavigatedTo(parameters);
            };
            OnInitialized();
        }

        public IContainerProvider Container { get; }

        protected INavigationService NavigationService { get; set; }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();

        protected virtual void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
        }
    }
}
