/*
 * Turns a published SignedInEvent into navigation to the TV or mobile channels page, using App's
 * static navigation service.
 */
using Prism.Events;
using Shared.Models.Events;
using Shared.Models.Helpers;
using System;
using Xamarin.Forms;

namespace Garnolio.IPTV.Core
{
    public interface IModulesController
    {
        void Init();
    }
    public class ModulesController : IModulesController
    {
        readonly IEventAggregator _eventAggregator;

        public ModulesController(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }
        public void Init()
        {
            // Each call adds another subscription, so calling Init twice would navigate twice on
            // one sign-in.
            _eventAggregator.GetEvent<SignedInEvent>().Subscribe(OnSignedIn);
        }

        async void OnSignedIn()
        {
            if (Settings.IsTv)
                await App.Navigation.NavigateAsync("TvChannelsPage");
            else
                await App.Navigation.NavigateAsync("MobileChannelsPage");
        }

    }
}
