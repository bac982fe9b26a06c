using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// REST contract for license user access usage. Unlike groups and types, it exposes no Add,
    /// AddMany, PreviewCreatePrivilege, Update or Delete. Only reads, count and PreviewPrivileges
    /// are bound. PreviewPrivileges still takes a request body, and its long filter defaults to
    /// uint.MaxValue, which sets the low 32 bits only. Get takes a Guid id from the path, and
    /// appendPrivileges defaults to false throughout. The condensed and full lists differ by the
    /// /full segment, and the count route returns an int.
    /// </summary>
    public interface ILicenseUserAccessUsage_CrudResource
    {
        /// <summary>
        /// Get one item by id.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="appendPrivileges">Append available privileges for each item.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = "/license/useraccessusage/{id}?privileges={appendPrivileges}", Public = true, ID = "5e685c96-7953-834a-f328-c906b02d243a")]
        LicenseUserAccessUsage Get(Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Get all items, selection has no effect.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="orderBy"></param>
        /// <param name="appendPrivileges">Append available privileges for each item.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = "/license/useraccessusage?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "06e7ad44-6991-0203-21b3-0479be0ffd2b")]
        List<LicenseUserAccessUsage> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get all items, selection has no effect.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="orderBy"></param>
        /// <param name="appendPrivileges">Append available privileges for each item.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = "/license/useraccessusage/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "f10f5a5a-cdce-df83-640f-738be191c38c")]
        List<LicenseUserAccessUsage> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get count of all items, selection has no effect.
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = @"/license/useraccessusage/count?filter={filter}", Public = true, ID = "3021a8e8-d918-eacf-24c2-9c2870e7eafe")]
        int GetCount(string filter = null);

        /// <summary>
        /// Returns collection of privilege names assessed for specified request content for current security context.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="privilegesFilter"></param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Post, URITemplate = "/license/useraccessusage/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "6b28be0c-1c60-de4c-38cd-1f9ea62067c0")]
        List<string> PreviewPrivileges(LicenseUserAccessUsage item, long privilegesFilter = uint.MaxValue);
    }
}
