/*
 * Declares a Public GET route that takes a Guid in its path and returns a Guid.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using System;

namespace Repository.Core.Resource
{
    public interface ISamlMetadataGenerateResource
    {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/{vpId}/generate/samlmetadata", Public = true, ID = "523a2d1c-f7a8-4782-921c-813a953c30f6")]
        Guid GenerateFile(Guid vpId);
    }
}
