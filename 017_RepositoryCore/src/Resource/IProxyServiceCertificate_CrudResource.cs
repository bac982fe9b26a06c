/*
 * Declares the REST contract for proxy service certificate records. Besides the read, count,
 * privilege-preview and partial-update routes that the printing and proxy service CRUD interfaces
 * also declare, it adds single and batch creation, a create-privilege preview and deletion by id.
 * Paths under /proxyservicecertificate are reused across verbs: the collection path serves GET for
 * listing and POST for Add, and /{id} serves GET, PATCH and DELETE.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface IProxyServiceCertificate_CrudResource
    {
        #region GET ALL AS CONDENSED
        [RESTMethod(URITemplate = "/proxyservicecertificate?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "befb268b-8de4-9a0b-9a9e-4cc6190ee0d8", Method = HTTPMethod.GET, Public = true)]
        List<ProxyServiceCertificate> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);
        #endregion

        #region GET ALL
        [RESTMethod(URITemplate = "/proxyservicecertificate/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "9af4f732-4bfc-bb1d-0ae6-50d635f8a332", Method = HTTPMethod.GET, Public = true)]
        List<ProxyServiceCertificate> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);
        #endregion

        #region GET
        [RESTMethod(URITemplate = "/proxyservicecertificate/{id}?privileges={appendPrivileges}", ID = "a919f53b-6f90-0df2-b22c-688877723587", Method = HTTPMethod.GET, Public = true)]
        ProxyServiceCertificate Get(Guid id, bool appendPrivileges = false);
        #endregion

        #region GET COUNT
        [RESTMethod(URITemplate = "/proxyservicecertificate/count?filter={filter}", ID = "78ea6eec-2ca5-4f6d-a16f-771bad4288e2", Method = HTTPMethod.GET, Public = true)]
        int GetCount(string filter = null);
        #endregion

        #region ADD
        /// <summary>
        /// Shares the collection path with GetAllAsCondensed but uses POST with the item as the
        /// body; appendPrivileges comes from the privileges query key.
        /// </summary>
        [RESTMethod(URITemplate = "/proxyservicecertificate?privileges={appendPrivileges}", ID = "d08dcdd0-f48a-fbec-8d31-3a98b65b06a0", Method = HTTPMethod.POST, BodyParameter = "item", Public = true)]
        ProxyServiceCertificate Add(ProxyServiceCertificate item, bool appendPrivileges = false);
        #endregion

        #region ADD MANY
        /// <summary>
        /// The body is a List bound to the parameter named items, matching BodyParameter, and the
        /// result is also a list of certificates.
        /// </summary>
        [RESTMethod(URITemplate = "/proxyservicecertificate/many?privileges={appendPrivileges}", ID = "c9588c46-e6c6-7583-024a-b89e6fa9895f", Method = HTTPMethod.POST, BodyParameter = "items", Public = true)]
        List<ProxyServiceCertificate> AddMany(List<ProxyServiceCertificate> items, bool appendPrivileges = false);
        #endregion

        #region PREVIEW CREATE PRIVILEGE
        /// <summary>
        /// Returns a single bool for the item body, unlike PreviewPrivileges, which returns a list
        /// of strings and also takes a privilege filter.
        /// </summary>
        [RESTMethod(URITemplate = "/proxyservicecertificate/previewcreateprivilege", ID = "2f363990-68db-c8dc-c8c6-dd8f0c35ee75", Method = HTTPMethod.POST, BodyParameter = "item", Public = true)]
        bool PreviewCreatePrivilege(ProxyServiceCertificate item);
        #endregion

        #region PREVIEW PRIVILEGES
        /// <summary>
        /// privilegesFilter defaults to 0xFFFFFFFF, a long value of 4294967295 with only the low 32
        /// bits set.
        /// </summary>
        [RESTMethod(URITemplate = "/proxyservicecertificate/previewprivileges?privilegesFilter={privilegesFilter}", ID = "375fdddb-ba04-cffc-5657-d5af22cacc9e", Method = HTTPMethod.POST, BodyParameter = "item", Public = true)]
        List<string> PreviewPrivileges(ProxyServiceCertificate item, long privilegesFilter = 0xFFFFFFFF);
        #endregion

        #region UPDATE
        /// <summary>
        /// Uses PATCH on the same /{id} path as Get; CanPartialUpdate is set only on this route in
        /// this interface.
        /// </summary>
        [RESTMethod(URITemplate = "/proxyservicecertificate/{id}?privileges={appendPrivileges}", ID = "4e690482-4da5-9715-027b-2021b405e240", Method = HTTPMethod.PATCH, BodyParameter = "item", CanPartialUpdate = true, Public = true)]
        ProxyServiceCertificate Update(ProxyServiceCertificate item, Guid id, bool appendPrivileges = false);
        #endregion

        #region DELETE
        /// <summary>
        /// DELETE takes only the id from the path, with no query values and no result.
        /// </summary>
        [RESTMethod(URITemplate = "/proxyservicecertificate/{id}", ID = "2b91cbdf-4397-c064-b211-affaa4824015", Method = HTTPMethod.DELETE, Public = true)]
        void Delete(Guid id);
        #endregion
    }
}
