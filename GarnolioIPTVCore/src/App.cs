/*
 * Sets up the Prism application: the constructor stores a navigation service for static use, fills
 * in connection settings and, on TV only, adds a shared button style. Prism then registers
 * services and the media playing and authentication modules. OnInitialized sets the theme,
 * subscribes to sign-in through ModulesController and opens the TV or mobile login page. Resume
 * and sleep are broadcast through MessagingCenter.
 */
using Authentication;
using MediaPlaying;
using Prism;
using Prism.Ioc;
using Shared.Models.Helpers;
using System;
using Xamarin.Forms;

namespace Garnolio.IPTV.Core
{
    public class App : Prism.Unity.PrismApplication
    {
        public App(IPlatformInitializer androidInitializer) : base(androidInitializer)
        {
            // Exposed statically so ModulesController, which gets no navigation service injected,
            // can navigate after sign-in; the cast throws if the container supplies a different
            // INavigationService type.
            Navigation = (Prism.Navigation.PageNavigationService)NavigationService;
            Settings.AppName = "Garnolio.IPTV";
            Settings.Port = "25461";
            Settings.ServerAddress = "server.streamhost.example";
            if(Settings.IsTv)
            {
                Style style = new Style(typeof(Button))
                {
                    Setters =
                {
                    new Setter
                    {
                        Property = View.HorizontalOptionsProperty,
                        Value = LayoutOptions.Center
                    },
                    new Setter
                    {
                        Property = View.VerticalOptionsProperty,
                        Value = LayoutOptions.CenterAndExpand
                    },
                    new Setter
                    {
                        Property = Button.BorderColorProperty,
                        Value = Color.Lime
                    },
                    new Setter
                    {
                        Property = Button.CornerRadiusProperty,
                        Value = 5
                    },
                    new Setter
                    {
                        Property = Button.BorderWidthProperty,
                        Value = 5
                    },new Setter
                    {
                        Property = VisualElement.WidthRequestProperty,
                        Value = 200
                    },
                    new Setter
                    {
                        Property = Button.TextColorProperty,
                        Value = Color.Teal
                    }
                }
                };
                ResourceDictionary resourceDictionary = new ResourceDictionary();
                // Pages look this style up by the "buttonStyle" key, so the key exists only when
                // Settings.IsTv is true.
                resourceDictionary.Add("buttonStyle", style);
                // Replaces the whole application resource dictionary rather than merging into it.
                Resources = resourceDictionary;
            }
        }
        public static Prism.Navigation.PageNavigationService Navigation;
       
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Transient registration: each Resolve of IModulesController builds a new instance.
            containerRegistry.Register<IModulesController, ModulesController>();
            // Singleton, so every resolve of IKeyListener shares one KeyListener.
            containerRegistry.RegisterSingleton <IKeyListener,KeyListener>();
        }
        protected override async void OnInitialized()
        {
            
            Settings.ThemeColor = Shared.Models.Enums.ThemeColor.Orange;
            // Must run before the login page opens so the SignedInEvent handler is in place when
            // sign-in is published.
            Container.Resolve<IModulesController>().Init();
            if (Settings.IsTv)
                await NavigationService.NavigateAsync("TvLoginPage");
            else
                await NavigationService.NavigateAsync("MobileLoginPage");
        }

        protected override void OnResume()
        {
            // Sender is cast to object, so subscribers must use object as the sender type to
            // receive "Resume" and "Sleep".
            MessagingCenter.Instance.Send((object)this, "Resume");
            base.OnResume();
        }
        protected override void OnSleep()
        {
            MessagingCenter.Instance.Send((object)this, "Sleep");
            base.OnSleep();
        }

        protected override void ConfigureModuleCatalog(Prism.Modularity.IModuleCatalog moduleCatalog)
        {
            base.ConfigureModuleCatalog(moduleCatalog);
            moduleCatalog.AddModule<MediaPlayingModule>();
            moduleCatalog.AddModule<AuthenticationModule>();

        }
    }
}
