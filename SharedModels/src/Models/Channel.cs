/*
 * A channel read from the panel's JSON, with the snake_case keys mapped onto its properties.
 * DirectSource and IsFavourite notify bound views through SetProperty; IsFavourite is never
 * serialized.
 */
using Newtonsoft.Json;
using Prism.Mvvm;

namespace Shared.Models.Models
{
    public class Channel : BindableBase
    {
        private string _directSource;
        private bool _isFavourite;

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("stream_id")]
        public int StreamId { get; set; }

        [JsonProperty("category_id")]
        public string CategoryId { get; set; }

        /// <summary>
        /// The address the player plays.
        /// </summary>
        [JsonProperty("direct_source")]
        public string DirectSource
        {
            get => _directSource;
            // SetProperty raises PropertyChanged only when the new value differs from the old one.
            set => SetProperty(ref _directSource, value);
        }

        [JsonIgnore]
        public bool IsFavourite
        {
            get => _isFavourite;
            set => SetProperty(ref _isFavourite, value);
        }

        /// <summary>
        /// What the channel lists show.
        /// </summary>
        [JsonIgnore]
        public string ChannelName => Name;
    }
}
