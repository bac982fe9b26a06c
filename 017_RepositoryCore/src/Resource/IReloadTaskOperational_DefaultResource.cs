/*
 * Binds GetDefault to a GET on /reloadtaskoperational whose only query value, listentries,
 * defaults to true; the CRUD list route shares this path.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface IReloadTaskOperational_DefaultResource
    {
        [RESTMethodAttribute(HTTPMethod.GET, "/reloadtaskoperational?listentries={listEntries}", Public = true, ID = "31e909de-12b0-355f-a26e-89e653935a9b")]
        ReloadTaskOperational GetDefault(bool listEntries = true);
    }
}
