/*
 * Prism module that registers five pages for navigation. The master-detail page and its master and
 * detail pages are tied explicitly to MobileChannelsPageViewModel, while the two channel pages are
 * registered without a view model type.
 */
using Prism.Ioc;
using Prism.Modularity;
using MediaPlaying.ViewModels;
using MediaPlaying.Views;

namespace MediaPlaying
{
    public class MediaPlayingModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
            // do nothing
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<MobileChannelsPage>();
            containerRegistry.RegisterForNavigation<TvChannelsPage>();
            containerRegistry.RegisterForNavigation<MobileChannelMasterDetail, MobileChannelsPageViewModel>();
            containerRegistry.RegisterForNavigation<MobileChannelDetail, MobileChannelsPageViewModel>();
            containerRegistry.RegisterForNavigation<MobileChannelsMaster, MobileChannelsPageViewModel>();
        }
    }
}
