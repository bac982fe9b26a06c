// Stand-in for the maker's Garvovex.Sense.Common.Serialization.ContractResolver.IContractResolverFactory: picks the
// JSON contract resolver for a REST request. The REST engine uses the registered one for reply bodies.
using Garvovex.Sense.Common.Communication.REST.Server;
using Newtonsoft.Json.Serialization;

namespace Garvovex.Sense.Common.Serialization.ContractResolver
{
    public interface IContractResolverFactory
    {
        IContractResolver Create(ParsedRequest parsedRequest);
    }
}
