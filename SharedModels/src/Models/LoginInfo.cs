/*
 * The deserialized login answer, holding user info, live categories and channels keyed by string.
 * IsLoggedIn is true only when user_info is present and its Auth equals 1; a missing user_info
 * counts as logged out.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Shared.Models.Models
{
    /// <summary>
    /// The panel's panel_api.php answer.
    /// </summary>
    public class LoginInfo
    {
        [JsonProperty("user_info")]
        public UserInfo UserInfo { get; set; }

        [JsonProperty("categories")]
        public Categories Categories { get; set; }

        /// <summary>
        /// The channels by stream id.
        /// </summary>
        [JsonProperty("available_channels")]
        public Dictionary<string, Channel> Channels { get; set; }

        [JsonIgnore]
        public bool IsLoggedIn => UserInfo?.Auth == 1;
    }

    public class Categories
    {
        [JsonProperty("live")]
        public List<ChannelCategory> Live { get; set; }
    }
}
