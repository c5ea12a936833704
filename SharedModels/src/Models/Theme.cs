namespace Shared.Models.Models
{
    /// <summary>
    /// Background image file names of the pages.
    /// </summary>
    public class Theme
    {
        public string SubscriptionPageBackground { get; } = "subscription_background.png";

        public string ChannelsPageBackground { get; } = "channels_background.png";

        public string RadioChannelsPageBackground { get; } = "radio_channels_background.png";
    }
}
