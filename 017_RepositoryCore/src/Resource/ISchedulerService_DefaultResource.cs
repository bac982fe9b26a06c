/*
 * Declares a Public GET on /schedulerservice, the same path the condensed list route uses, with a
 * listentries flag that defaults to true.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface ISchedulerService_DefaultResource
    {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/schedulerservice?listentries={listEntries}", Public = true, ID = "c478b942-22a6-ffd4-597f-7a67ccdc6ce9")]
        SchedulerService GetDefault(bool listEntries = true);
    }
}
