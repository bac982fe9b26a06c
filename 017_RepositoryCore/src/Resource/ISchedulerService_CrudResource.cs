/*
 * Declares REST routes for reading SchedulerService entities, previewing their privileges and
 * updating them; it has no add or delete routes. List reads come in condensed and full forms that
 * share the filter, orderby and privileges query parameters.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    public interface ISchedulerService_CrudResource
    {
        /// <summary>
        /// appendPrivileges is a query flag, and a direct caller that omits it gets false.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/schedulerservice/{id}?privileges={appendPrivileges}", Public = true, ID = "b160b054-4f47-59bb-347f-0c2d7b506601")]
        SchedulerService Get(Guid id, bool appendPrivileges = false);
        /// <summary>
        /// The plain path maps here and the /full path maps to GetAll, so only the route segment
        /// decides which form is returned.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/schedulerservice?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "3f29994b-9aee-c91e-5f5b-839b9ed1409c")]
        List<SchedulerService> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/schedulerservice/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "16d39724-8312-865d-73b2-b558f7bcd930")]
        List<SchedulerService> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/schedulerservice/count?filter={filter}", Public = true, ID = "af3b1fbd-d04d-885d-edc1-28b61ed1542c")]
        int GetCount(string filter = null);
        /// <summary>
        /// privilegesFilter is a long that defaults to uint.MaxValue, 4294967295, which has its 32
        /// low bits set and its high 32 bits clear.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/schedulerservice/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "805687f3-c5a1-4e14-0987-867d98b9104d")]
        List<string> PreviewPrivileges(SchedulerService item, long privilegesFilter = uint.MaxValue);
        /// <summary>
        /// The id comes from the path and the entity from the body, and the route is flagged
        /// CanPartialUpdate.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/schedulerservice/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "cc5ed5c7-2646-8bef-446a-f61c8ab164e1")]
        SchedulerService Update(SchedulerService item, Guid id, bool appendPrivileges = false);
    }
}
