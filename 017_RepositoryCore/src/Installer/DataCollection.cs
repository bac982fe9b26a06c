using Newtonsoft.Json;

namespace Repository.Core.Installer
{
    /// <summary>
    /// JSON section holding an opt-in flag and a processed flag under lowercase keys.
    /// </summary>
    public class DataCollection
    {
        [JsonProperty("optin")]
        public bool OptIn { get; set; }

        [JsonProperty("processed")]
        public bool Processed { get; set; }
    }
}
