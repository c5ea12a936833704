/*
 * Exposes app preferences as static properties stored through Plugin.Settings
 * (CrossSettings.Current). Each property reads its own key with a typed default and writes through
 * AddOrUpdateValue. Nothing is cached, so each get reads the store and each set saves at once.
 * LoginInfo, Port and ServerAddress are plain statics that are not stored, so they are lost when
 * the process ends. Favourites is held as a JSON string, and GetFavourites and SetFavourites use
 * Json.NET to turn it into a list of strings and back.
 */
using Newtonsoft.Json;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Shared.Models.Enums;
using Shared.Models.Models;
using System.Collections.Generic;

namespace Shared.Models.Helpers
{
    public static class Settings
    {
        #region Non app settings
        public static LoginInfo LoginInfo { get; set; }
        #endregion
        #region Setting Constants
        /// <summary>
        /// Each Key constant names a stored entry, and the matching Default is returned while that
        /// entry is absent; renaming a key leaves earlier saved values unread.
        /// </summary>
        private const string IsAutoLoginKey = "IsAutoLogin";

        private const bool IsAutoLoginDefault = false;

        private const string IsRememberPasswordKey = "IsRememberPassword";

        private const bool IsRememberPasswordDefault = false;

        private const string PasswordKey = "PasswordKey";

        private const string PasswordDefault = "";

        private const string UsernameKey = "UsernameKey";

        private const string UsernameDefault = "";

        private const string EmailKey = "EmailKey";

        private const string EmailDefault = "";

        private const string SerialNumberKey = "SerialNumber_key";

        /// <summary>
        /// The default for a string is null, so SerialNumber reads as null until it is set, unlike
        /// Username and Password, whose defaults are empty strings.
        /// </summary>
        private static readonly string SerialNumberDefault = default;

        private const string IsFavouriteInformedKey = "IsFavouriteInformed_Key";

        private const bool IsFavouriteInformedDefault = false;

        private const string IsTvKey = "IsTv_Key";

        private const bool IsTvDefault = false;

        private const string HasHomePageKey = "HasHomePage_Key";

        private const bool HasHomePageDefault = false;

        private const string ThemeColorKey = "Theme_Color_Key";

        private const ThemeColor ThemeColorDefault = ThemeColor.Dark;

        private const string VersionNumberKey = "VersionNumberKey";

        private const string VersionNumberDefault = "1.0.0";

        private const string IsRadioKey = "IsRadioKey";

        private const bool IsRadioDefault = false;

        private const string AppNameKey = "AppNameKey";

        /// <summary>
        /// Also null, as is ChannelsHostAddressDefault below, so callers of AppName and
        /// ChannelsHostAddress see null until a value is saved.
        /// </summary>
        private static readonly string AppNameDefault = default;

        private const string ChannelsHostAddressKey = "ChannelsHostAddressKey";

        private static readonly string ChannelsHostAddressDefault = default;

        private const string IsDemoKey = "IsDemoKey";

        private const bool IsDemoDefault = false;

        private const string FavouritesKey = "FavouritesKey";

        /// <summary>
        /// An empty JSON array, so GetFavourites returns an empty list before any favourites are
        /// saved.
        /// </summary>
        private const string FavouritesDefault = "[]";

        /// <summary>
        /// The entry under this key holds a player name as a string, not a bool, and VlcPlayer is
        /// the default.
        /// </summary>
        private const string VideoPlayerKey = "IsVlcKey";

        private const string VideoPlayerDefault = "VlcPlayer";
        #endregion


        /// <summary>
        /// Read from CrossSettings on every access instead of being held in a field.
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;

        /// <summary>
        /// Port and ServerAddress live only in memory and start as null on each run.
        /// </summary>
        public static string Port { get; set; }

        public static string ServerAddress { get; set; }

        public static bool IsDemo
        {
            get => AppSettings.GetValueOrDefault(IsDemoKey, IsDemoDefault);
            set => AppSettings.AddOrUpdateValue(IsDemoKey, value);
        }

        public static string ChannelsHostAddress
        {
            get => AppSettings.GetValueOrDefault(ChannelsHostAddressKey, ChannelsHostAddressDefault);
            set => AppSettings.AddOrUpdateValue(ChannelsHostAddressKey, value);
        }

        public static string AppName
        {
            get => AppSettings.GetValueOrDefault(AppNameKey, AppNameDefault);
            set => AppSettings.AddOrUpdateValue(AppNameKey, value);
        }

        public static bool IsRadio
        {
            get => AppSettings.GetValueOrDefault(IsRadioKey, IsRadioDefault);
            set => AppSettings.AddOrUpdateValue(IsRadioKey, value);
        }

        public static string VersionNumber
        {
            get => AppSettings.GetValueOrDefault(VersionNumberKey, VersionNumberDefault);
            set => AppSettings.AddOrUpdateValue(VersionNumberKey, value);
        }

        public static ThemeColor ThemeColor
        {
            // The theme is stored as its int value and falls back to ThemeColorDefault. Reordering
            // the enum changes what stored values mean.
            get => (ThemeColor)AppSettings.GetValueOrDefault(ThemeColorKey, (int)ThemeColorDefault);
            set => AppSettings.AddOrUpdateValue(ThemeColorKey, (int)value);
        }

        public static bool HasHomePage
        {
            get => AppSettings.GetValueOrDefault(HasHomePageKey, HasHomePageDefault);
            set => AppSettings.AddOrUpdateValue(HasHomePageKey, value);
        }

        public static bool IsTv
        {
            get => AppSettings.GetValueOrDefault(IsTvKey, IsTvDefault);
            set => AppSettings.AddOrUpdateValue(IsTvKey, value);
        }

        public static bool IsFavouriteInformed
        {
            get => AppSettings.GetValueOrDefault(IsFavouriteInformedKey, IsFavouriteInformedDefault);
            set => AppSettings.AddOrUpdateValue(IsFavouriteInformedKey, value);
        }

        public static string SerialNumber
        {
            get => AppSettings.GetValueOrDefault(SerialNumberKey, SerialNumberDefault);
            set => AppSettings.AddOrUpdateValue(SerialNumberKey, value);
        }

        public static string Password
        {
            get => AppSettings.GetValueOrDefault(PasswordKey, PasswordDefault);
            set => AppSettings.AddOrUpdateValue(PasswordKey, value);
        }

        public static string Username
        {
            get => AppSettings.GetValueOrDefault(UsernameKey, UsernameDefault);
            set => AppSettings.AddOrUpdateValue(UsernameKey, value);
        }

        public static bool IsRememberPassword
        {
            get => AppSettings.GetValueOrDefault(IsRememberPasswordKey, IsRememberPasswordDefault);
            set => AppSettings.AddOrUpdateValue(IsRememberPasswordKey, value);
        }

        public static string Favourites
        {
            get => AppSettings.GetValueOrDefault(FavouritesKey, FavouritesDefault);
            set => AppSettings.AddOrUpdateValue(FavouritesKey, value);
        }

        public static string VideoPlayer
        {
            get => AppSettings.GetValueOrDefault(VideoPlayerKey, VideoPlayerDefault);
            set => AppSettings.AddOrUpdateValue(VideoPlayerKey, value);
        }

        public static bool IsAutoLogin
        {
            get => AppSettings.GetValueOrDefault(IsAutoLoginKey, IsAutoLoginDefault);
            set => AppSettings.AddOrUpdateValue(IsAutoLoginKey, value);
        }

        public static List<string> GetFavourites()
        {
            // Deserializing the stored text null gives null, which the next line turns into an
            // empty list; malformed JSON makes Json.NET throw here instead.
            var channelsList = JsonConvert.DeserializeObject<List<string>>(Favourites);
            return channelsList ?? new List<string>();
        }

        public static void SetFavourites(List<string> channels)
        {
            // Replaces the whole stored list, so the list ["a","b"] is stored as the text
            // ["a","b"]. A null argument is stored as the text null, which GetFavourites reads
            // back as an empty list.
            Favourites = JsonConvert.SerializeObject(channels);
        }
    }
}
