// Stand-in for the maker's connector SDK JSON request contract (Garvovex.Connectors.Common.JSON).
using Garvovex.Connectors.Common.Source;
using Newtonsoft.Json.Linq;

namespace Garvovex.Connectors.Common.JSON
{
    /// <summary>
    /// Answers the engine's generic requests (a method name and its parameters) as JSON.
    /// </summary>
    public interface IJsonRequestHandler
    {
        JToken Handle(string method, JObject parameters, ISourceConnection connection);
    }
}
