using System;
using Newtonsoft.Json;

namespace Shared.Models.Models
{
    public class UserInfo
    {
        [JsonProperty("auth")]
        public int Auth { get; set; }

        /// <summary>
        /// The date the subscription ends, or null when the panel sends none.
        /// </summary>
        [JsonIgnore]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// exp_date is a Unix time in seconds, sent as a string.
        /// </summary>
        [JsonProperty("exp_date")]
        private string ExpirationDate
        {
            set => EndDate = long.TryParse(value, out var seconds)
                ? DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime
                : (DateTime?)null;
        }
    }
}
