/*
 * Declares one POST that creates TempContent for a file name. Unlike every other route here it is
 * not Public; expires defaults to 600 and serveOnce to false.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface ITempContentResource
    {
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/create?filename={fileName}&expires={expires}&serveonce={serveOnce}", Public = false, ID = "93b6cc84-664e-431d-bd39-50f07c10ca32")]
        TempContent Create(string fileName, int expires = 600, bool serveOnce = false);
    }
}
