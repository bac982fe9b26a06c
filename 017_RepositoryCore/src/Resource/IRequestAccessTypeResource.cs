/*
 * Declares three POST routes under /license that each take an AccessTypeRequest body and return an
 * AccessTypeResult; none of them is flagged Public.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface IRequestAccessTypeResource
    {
        /// <summary>
        /// The precheck flag comes from the query string; a direct C# caller that omits it gets
        /// false.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/license/requestaccesstype?precheck={precheck}", BodyParameter = "item", ID = "074e69ab-4429-4be9-88d4-b69196e30ad0")]
        AccessTypeResult RequestAccessType(AccessTypeRequest item, bool precheck = false);
        /// <summary>
        /// The client query value binds to clientType, and a direct caller that omits it gets
        /// SenseClientType.Windows.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/license/requestuseraccesstype?client={clientType}", BodyParameter = "item", ID = "62ab80d6-94c5-4859-8355-52ea805b6d57")]
        AccessTypeResult RequestUserAccessType(AccessTypeRequest item, SenseClientType clientType = SenseClientType.Windows);
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/license/requestloginaccesstype?client={clientType}", BodyParameter = "item", ID = "45120e1d-ed03-4b47-a95c-2199cea943aa")]
        AccessTypeResult RequestLoginAccessType(AccessTypeRequest item, SenseClientType clientType = SenseClientType.Windows);
    }
}
