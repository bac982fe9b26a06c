/*
 * Declares the REST contract for printing service records: condensed and full list reads, a single
 * read, a count, a privilege preview and a partial update. Each operation is bound to a route and
 * verb by a RESTMethod attribute, and no create or delete route is declared here. Each braced name
 * in a template matches a parameter of the method below, so renaming a parameter means changing
 * its template too.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface IPrintingService_CrudResource
    {
        #region GET ALL AS CONDENSED
        /// <summary>
        /// Shares the /printingservice path and the GET verb with GetDefault in
        /// IPrintingService_DefaultResource; the two templates differ only in their query keys.
        /// </summary>
        [RESTMethod(URITemplate = "/printingservice?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "3c7a8f4c-efd4-6623-3aab-c56b6e3a32d7", Method = HTTPMethod.GET, Public = true)]
        List<PrintingService> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);
        #endregion

        #region GET ALL
        [RESTMethod(URITemplate = "/printingservice/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "2fed89d7-76b4-1c88-dce1-a3fcb087e365", Method = HTTPMethod.GET, Public = true)]
        List<PrintingService> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);
        #endregion

        #region GET
        [RESTMethod(URITemplate = "/printingservice/{id}?privileges={appendPrivileges}", ID = "8901d1aa-f89c-9601-92bb-8a887e214a12", Method = HTTPMethod.GET, Public = true)]
        PrintingService Get(Guid id, bool appendPrivileges = false);
        #endregion

        #region GET COUNT
        [RESTMethod(URITemplate = "/printingservice/count?filter={filter}", ID = "3e9e866e-849a-8583-8abd-121c207be138", Method = HTTPMethod.GET, Public = true)]
        int GetCount(string filter = null);
        #endregion

        #region PREVIEW PRIVILEGES
        /// <summary>
        /// The item comes from the request body, and privilegesFilter defaults to 0xFFFFFFFF, which
        /// as a long is 4294967295 with only the low 32 bits set, not -1.
        /// </summary>
        [RESTMethod(URITemplate = "/printingservice/previewprivileges?privilegesFilter={privilegesFilter}", ID = "3ccd2e12-f5b9-09c7-5c37-acc557676e2e", Method = HTTPMethod.POST, BodyParameter = "item", Public = true)]
        List<string> PreviewPrivileges(PrintingService item, long privilegesFilter = 0xFFFFFFFF);
        #endregion

        #region UPDATE
        /// <summary>
        /// Uses PATCH on the same path as Get, and is the only route here that sets
        /// CanPartialUpdate.
        /// </summary>
        [RESTMethod(URITemplate = "/printingservice/{id}?privileges={appendPrivileges}", ID = "1dac7991-49b9-a27d-680c-f6a69bb978f4", Method = HTTPMethod.PATCH, BodyParameter = "item", CanPartialUpdate = true, Public = true)]
        PrintingService Update(PrintingService item, Guid id, bool appendPrivileges = false);
        #endregion
    }
}
