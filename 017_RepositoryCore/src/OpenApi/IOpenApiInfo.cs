using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Repository.Core.OpenApi
{
    /// <summary>
    /// This interface serves as a way of finding out which OpenApi files exist, as well as loading a specific file by request.
    /// This is going to be registered as an instance when the server is starting up, to avoid spending time reading and finding all possible files and only provide us the ability to load them upon request. Actual loading of a file happens on per request basis.
    /// </summary>
    public interface IOpenApiInfo
    {
        /// <summary>
        /// Returns the names of the available interfaces; no file is read here.
        /// </summary>
        IList<string> GetInterfaces();

        /// <summary>
        /// Loads the OpenApi document for one interface when it is requested.
        /// </summary>
        JObject GetOpenApi(string interfaceName);
    }
}
