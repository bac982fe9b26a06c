using Newtonsoft.Json;

namespace Repository.Core.Installer
{
    /// <summary>
    /// Maps the "installerId" section.
    /// </summary>
    public class InstallerId
    {
        /// <summary>
        /// This is the value of the installer id.
        /// </summary>
        [JsonProperty("value")]
        public string Value { get; set; }

        /// <summary>
        /// For future use, a flag for signal when the value has been used/copied into the correct registry location. 
        /// </summary>
        [JsonProperty("processed")]
        public bool Processed { get; set; }
    }
}
