/*
 * Declares one public GET endpoint at /license that returns a single License, taking listEntries
 * from the listentries query value.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface ILicense_DefaultResource
    {
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = "/license?listentries={listEntries}", Public = true, ID = "484b4095-065e-5093-32e6-495712477de4")]
        License GetDefault(bool listEntries = true);
    }
}
