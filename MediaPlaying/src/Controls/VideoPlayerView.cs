/*
 * Declares a Xamarin.Forms view that holds video playback settings as bindable properties: source,
 * playing state, player state, full-screen flag, controller visibility and aspect. Each CLR
 * property only reads or writes its backing BindableProperty through GetValue and SetValue, so
 * XAML bindings and view models can drive the view. The view itself draws and plays nothing.
 */
using Shared.Models.Enums;
using Xamarin.Forms;

namespace MediaPlaying.Controls
{
    public class VideoPlayerView : View
    {
        /// <summary>
        /// Defaults to an empty string, so a new view has no source until one is assigned or bound.
        /// </summary>
        public static readonly BindableProperty VideoSourceProperty = BindableProperty.Create(
            nameof(VideoSource),
            typeof(string),
            typeof(VideoPlayerView),
            ""
            );

        /// <summary>
        /// Stored as a plain string, separate from the enum-typed PlayerState; its default is also
        /// empty.
        /// </summary>
        public static readonly BindableProperty PlayingStateProperty = BindableProperty.Create(
            nameof(PlayingState),
            typeof(string),
            typeof(VideoPlayerView),
            ""
            );

        /// <summary>
        /// Starts at PlayerState.Prepared when nothing is bound.
        /// </summary>
        public static readonly BindableProperty PlayerStateProperty = BindableProperty.Create(
            nameof(PlayerState),
            typeof(PlayerState),
            typeof(VideoPlayerView),
            PlayerState.Prepared
            );

        public static readonly BindableProperty IsFullScreenProperty = BindableProperty.Create(
            nameof(IsFullScreen),
            typeof(bool),
            typeof(VideoPlayerView),
            false
            );

        public static readonly BindableProperty ShowControllerProperty = BindableProperty.Create(
            nameof(ShowController),
            typeof(bool),
            typeof(VideoPlayerView),
            false
            );

        /// <summary>
        /// Defaults to AspectFit, which scales content to fit inside the bounds while keeping its
        /// ratio.
        /// </summary>
        public static readonly BindableProperty AspectProperty = BindableProperty.Create(
            nameof(Aspect),
            typeof(Aspect),
            typeof(VideoPlayerView),
            Aspect.AspectFit
            );

        public string VideoSource
        {
            get { return (string)GetValue(VideoSourceProperty); }
            set { SetValue(VideoSourceProperty, value); }
        }

        public string PlayingState
        {
            get { return (string)GetValue(PlayingStateProperty); }
            set { SetValue(PlayingStateProperty, value); }
        }

        public PlayerState PlayerState
        {
            get { return (PlayerState)GetValue(PlayerStateProperty); }
            set { SetValue(PlayerStateProperty, value); }
        }

        public bool IsFullScreen
        {
            get { return (bool)GetValue(IsFullScreenProperty); }
            set { 
                SetValue(IsFullScreenProperty, value);
                // Every assignment through this setter, even one with an unchanged value, also
                // broadcasts the value under the "fullScreen" key with this view as sender. A
                // binding or a direct SetValue call skips this setter and sends no message.
                MessagingCenter.Instance.Send<object, bool>(this, "fullScreen", value);
            }
        }

        public bool ShowController
        {
            get { return (bool)GetValue(ShowControllerProperty); }
            set { SetValue(ShowControllerProperty, value); }
        }
    }
}
