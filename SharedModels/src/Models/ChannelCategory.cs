/*
 * A live category from the panel's JSON: its id, which channels carry as CategoryId, and its name.
 */
using Newtonsoft.Json;

namespace Shared.Models.Models
{
    public class ChannelCategory
    {
        [JsonProperty("category_id")]
        public string CategoryId { get; set; }

        [JsonProperty("category_name")]
        public string CategoryName { get; set; }
    }
}
