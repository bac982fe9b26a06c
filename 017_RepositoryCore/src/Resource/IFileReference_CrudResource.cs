using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Exceptions;
using Repository.Domain.Model;
using Repository.Localization;
using Repository.WebSocketServer;

namespace Repository.Core.Resource
{
	/// <summary>
	/// Read-only contract for file references plus a privilege preview; unlike the file extension
	/// contract it has no create or delete routes. PreviewPrivileges defaults to 4294967295, all 32
	/// bits set, so every privilege is checked unless the caller narrows the mask.
	/// </summary>
	public interface IFileReference_CrudResource
	{

        /// <summary>
        /// Get one item by Id.
        /// This function returns one item (FileReference) by Id and all columns.
        /// <param name="id">Table identifier</param>
        /// <param name="appendPrivileges">Append privileges on the return entity</param>
        /// <returns>FileReference</returns>
        /// </summary>
        [RESTMethod(ID = "a7d72b6a-e3c8-becb-58b7-e73d67952a19", Method = HTTPMethod.GET, URITemplate = "/filereference/{id}?privileges={appendPrivileges}", Public = true)]
        FileReference Get(Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Get FileReference data as condensed list.
        /// This function returns a condensed list of FileReferences.
        /// It can take filters, orderby and also returns only first 100 entries.
        /// <param name="filter">Filter values</param>
        /// <param name="orderBy">Order by value, default Order is Ascending and no need to specify this.. but if needed, mentioned at Sorters.cs</param>
        /// <param name="appendPrivileges">Append privileges on the return entity</param>
        /// <returns>List<FileReference></returns>
        /// </summary>
        [RESTMethod(ID = "13d9d5ac-a1d4-dc94-7ba9-94c57c74981f", Method = HTTPMethod.GET, URITemplate = "/filereference?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true)]
        List<FileReference> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get FileReference data.
        /// This function returns all FileReferences with all columns.
        /// <param name="filter">Filter values</param>
        /// <param name="orderBy">Order by value, default Order is Ascending and no need to specify this.. but if needed, mentioned at Sorters.cs</param>
        /// <param name="appendPrivileges">Append privileges on the return entity</param>
        /// <returns>List<FileReference></returns>
        /// </summary>
        [RESTMethod(ID = "35250f4c-3a76-00f9-6522-e7dae989fbbd", Method = HTTPMethod.GET, URITemplate = "/filereference/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true)]
        List<FileReference> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get FileReference count.
        /// This function returns the number of FileReferences that match filter.
        /// <param name="filter">Filter values</param>
        /// <returns>Integer</returns>
        /// </summary>
        [RESTMethod(ID = "688be070-e04e-9d2b-3094-b0bbf08ae771", Method = HTTPMethod.GET, URITemplate = "/filereference/count?filter={filter}", Public = true)]
        int GetCount(string filter = null);

        /// <summary>
        /// Check privileges on resource.
        /// This function checks if current user, can perform the privileges for the given resource.
        /// <param name="item">FileReference</param>
        /// <param name="privilegesFilter">Filter privileges.</param>
        /// <returns>List<ResourcePrivilege></returns>
        /// </summary>
        [RESTMethod(ID = "f6e5ad91-7b76-0522-93a3-73f6bb91e1ba", Method = HTTPMethod.POST, BodyParameter = "item", URITemplate = "/filereference/previewprivileges?privilegesFilter={privilegesFilter}", Public = true)]
        List<string> PreviewPrivileges(FileReference item, long privilegesFilter = 4294967295L);
    }
}
