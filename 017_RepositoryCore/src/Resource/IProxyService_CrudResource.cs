/*
 * Declares the REST contract for proxy service records: condensed and full list reads, a single
 * read, a count, a privilege preview and a partial update. Like the printing service CRUD
 * interface, it declares no create or delete route. Each braced name in a template matches a
 * parameter of the method below.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface IProxyService_CrudResource
    {
        #region GET ALL AS CONDENSED
        /// <summary>
        /// Shares the /proxyservice path and the GET verb with GetDefault in
        /// IProxyService_DefaultResource; the two templates differ only in their query keys.
        /// </summary>
        [RESTMethod(URITemplate = "/proxyservice?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "ad0de604-5c4f-e706-b7d9-9eae0a14fef8", Method = HTTPMethod.GET, Public = true)]
        List<ProxyService> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);
        #endregion

        #region GET ALL
        [RESTMethod(URITemplate = "/proxyservice/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "b9bcd497-6c9c-d13f-beba-f8aa42f5d179", Method = HTTPMethod.GET, Public = true)]
        List<ProxyService> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);
        #endregion

        #region GET
        /// <summary>
        /// Uses the same path as Update; GET here and PATCH there keep the two apart.
        /// </summary>
        [RESTMethod(URITemplate = "/proxyservice/{id}?privileges={appendPrivileges}", ID = "53d5aa4c-60c1-d814-070d-bbcc7f3fe4c5", Method = HTTPMethod.GET, Public = true)]
        ProxyService Get(Guid id, bool appendPrivileges = false);
        #endregion

        #region GET COUNT
        [RESTMethod(URITemplate = "/proxyservice/count?filter={filter}", ID = "f1570838-11ed-f1f0-8307-a4432b7cffa2", Method = HTTPMethod.GET, Public = true)]
        int GetCount(string filter = null);
        #endregion

        #region PREVIEW PRIVILEGES
        /// <summary>
        /// The item is the request body, and privilegesFilter defaults to 0xFFFFFFFF, which as a
        /// long is 4294967295, not -1.
        /// </summary>
        [RESTMethod(URITemplate = "/proxyservice/previewprivileges?privilegesFilter={privilegesFilter}", ID = "5196f31d-587e-4a9c-dbf6-7f3791a43b27", Method = HTTPMethod.POST, BodyParameter = "item", Public = true)]
        List<string> PreviewPrivileges(ProxyService item, long privilegesFilter = 0xFFFFFFFF);
        #endregion

        #region UPDATE
        /// <summary>
        /// Uses PATCH on the same path as Get, and is the only route here that sets
        /// CanPartialUpdate.
        /// </summary>
        [RESTMethod(URITemplate = "/proxyservice/{id}?privileges={appendPrivileges}", ID = "df246289-ca43-73c4-b64e-cdb0e37acdfb", Method = HTTPMethod.PATCH, BodyParameter = "item", CanPartialUpdate = true, Public = true)]
        ProxyService Update(ProxyService item, Guid id, bool appendPrivileges = false);
        #endregion
    }
}
