/*
 * Common base for the view models. It holds the Prism navigation service and event aggregator
 * passed to the constructor, plus a busy flag that notifies bindings when it changes. The
 * navigation hooks do nothing here, so subclasses override only the ones they need.
 */
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;

namespace Authentication.ViewModels
{
    public class BaseViewModel : BindableBase, INavigationAware
    {
        private bool _isBusy;

        public BaseViewModel(INavigationService navigationService, IEventAggregator eventAggregator)
        {
            NavigationService = navigationService;
            EventAggregator = eventAggregator;
        }

        protected INavigationService NavigationService { get; }
        protected IEventAggregator EventAggregator { get; }

        public bool IsBusy
        {
            get => _isBusy;
            // SetProperty raises PropertyChanged only when the new value differs from the old one.
            set => SetProperty(ref _isBusy, value);
        }

        #region INavigationAware implementation

        public virtual void OnNavigatingTo(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        #endregion INavigationAware implementation
    }
}
