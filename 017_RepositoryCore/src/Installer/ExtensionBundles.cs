/*
 * JSON section carrying a single script string under the key script.
 */
using Newtonsoft.Json;

namespace Repository.Core.Installer
{
    public class ExtensionBundles
    {
        [JsonProperty("script")]
        public string Script { get; set; }
    }
}
