/*
 * Root object of the installer JSON; its three sections are public fields and stay null when
 * absent from the JSON.
 */
using Newtonsoft.Json;

namespace Repository.Core.Installer
{
    public class InstallerConfiguration
    {
        [JsonProperty("extensionbundles")]
        public ExtensionBundles ExtensionBundles;

        [JsonProperty("datacollection")]
        public DataCollection DataCollection;

        [JsonProperty("installerId")]
        public InstallerId InstallerId;
    }
}
