/*
 * Shares an IsBusy flag; Prism's SetProperty raises PropertyChanged only when it changes.
 */
using Prism.Mvvm;

namespace MediaPlaying.ViewModels
{
    public class BaseViewModel : BindableBase
    {
        bool _isBusy;

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }
    }
}
