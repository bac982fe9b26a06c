/*
 * Declares one GET route on /printingservice that returns a single PrintingService; the
 * listentries query value binds to listEntries, which defaults to true.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface IPrintingService_DefaultResource
    {
        #region GET DEFAULT
        [RESTMethod(URITemplate = "/printingservice?listentries={listEntries}", ID = "0ac85575-32c1-7a58-c033-4e182434d3eb", Method = HTTPMethod.GET, Public = true)]
        PrintingService GetDefault(bool listEntries = true);
        #endregion
    }
}
