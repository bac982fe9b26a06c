/*
 * Declares one GET endpoint returning a default CustomPropertyDefinition, with listEntries taken
 * from the query and true unless given.
 */
using Repository.Domain.Model;
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Repository.Core.Resource
{
    public interface ICustomPropertyDefinition_DefaultResource
    {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/custompropertydefinition?listentries={listEntries}", Public = true, ID = "88ca6e2d-e5f1-fea4-8c12-b5051255ab8c")]
        CustomPropertyDefinition GetDefault(bool listEntries = true);
    }
}
