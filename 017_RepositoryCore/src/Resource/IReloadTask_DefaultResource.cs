/*
 * Binds GetDefault to a GET on /reloadtask whose only query value, listentries, defaults to true
 * when omitted.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface IReloadTask_DefaultResource
    {
        [RESTMethodAttribute(HTTPMethod.GET, "/reloadtask?listentries={listEntries}", Public = true, ID = "fedac773-2045-611d-be56-044540fb0b9b")]
        ReloadTask GetDefault(bool listEntries = true);
    }
}
