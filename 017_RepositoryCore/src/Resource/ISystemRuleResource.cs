/*
 * Declares one public GET that returns the SystemRule list linked to a resource. The category
 * comes from the path; the resource type, filter and privileges flag come from the query.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    public interface ISystemRuleResource
    {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/{category}/associatedrules?resourcetype={resourceType}&resourcefilter={resourceFilter}&privileges={appendPrivileges}", Public = true, ID = "912d58f4-d975-487e-bf4a-06eeff3d2696")]
        List<SystemRule> GetAssociatedRules(string category, string resourceType, string resourceFilter, bool appendPrivileges = false);
    }
}
