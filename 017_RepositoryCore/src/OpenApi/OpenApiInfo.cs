/*
 * Serves the generated public OpenAPI JSON documents embedded in the assembly, one for each
 * InterfaceName value. They are loaded once in the static constructor and looked up by interface
 * name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Garvovex.Sense.ExtendedFramework.Extensions;

namespace Repository.Core.OpenApi {
  internal class OpenApiInfo : IOpenApiInfo {
    private static readonly IDictionary<string, string> _openApiDocs;

    public enum InterfaceName {
      Configuration,
      Main,
      Ping,
      Setup,
      Status
    }
    
    static OpenApiInfo() {
      // Lookup ignores case under the current culture, so "main" finds the Main document.
      _openApiDocs = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
      foreach (var interfaceNames in Enum.GetNames(typeof(InterfaceName))) {
        _openApiDocs.Add(interfaceNames, Assembly.GetExecutingAssembly().GetEmbeddedResource(Format.AsInvariant($"OpenApi.Generated.PublicOnly.OpenAPI_{interfaceNames}.generated.json")));
      }
    }
    
    public IList<string> GetInterfaces() {
      return Enum.GetNames(typeof(InterfaceName));
    }

    public JObject GetOpenApi(string interfaceName) {
      if (!_openApiDocs.ContainsKey(interfaceName)) {
        return null;
      }
      // Parses the stored text on every call, so each caller gets its own JObject; unknown names
      // get null above.
      return JObject.Parse(_openApiDocs[interfaceName]);
    }
  }
}
