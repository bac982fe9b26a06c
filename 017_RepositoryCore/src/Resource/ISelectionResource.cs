using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;

namespace Repository.Core.Resource
{
	/// <summary>
	/// Selection routes relative to the resource base. Update is a PUT on /{id} with the item in
	/// the body. The two DELETE routes remove the links from a selection to apps or to licenses,
	/// narrowed by an optional filter, and stay separate from the plain Delete in the CRUD
	/// contract.
	/// </summary>
	public interface ISelectionResource
	{
		/// <summary>
		/// Updates given type in the Repository
		/// </summary>
		/// <param name="item">Item to update</param>
		/// <param name="id">The id of the item to update.</param>
		/// <param name="appendPrivileges">When appendPrivileges=true the item will be a CommunicationsObject with item and privileges</param>
		/// <returns>The item as a CommunicationsObject with item and privileges</returns>
		[RESTMethod(Method = HTTPMethod.PUT, Public = true, BodyParameter = "item", URITemplate = "/{id}?privileges={appendPrivileges}",ID = "b95b939f-6345-4870-8bd3-cde63dc8cce3")]
		Selection Update(Selection item, Guid id, bool appendPrivileges = false);

		/// <summary>
		/// Deletes links between a selection and apps
		/// </summary>
		/// <param name="id">id of the selection</param>
		/// <param name="filter">Filter deleted entities</param>
		[RESTMethod(Method = HTTPMethod.DELETE, Public = true, URITemplate = "/{id}/app?filter={filter}",ID = "f6b9c908-4465-43b8-a50d-0abfae9c8534")]
		void DeleteAppsBySelection(Guid id, string filter = null);

		/// <summary>
		/// Deletes links between a selection and licenses
		/// </summary>
		/// <param name="id">id of the selection</param>
		/// <param name="filter">Filter deleted entities</param>
		[RESTMethod(Method = HTTPMethod.DELETE, Public = true, URITemplate = "/{id}/license?filter={filter}",ID = "8de8cf2d-27dd-f61b-2390-e006b2a5f425")]
		void DeleteLicensesBySelection(Guid id, string filter = null);
	}
}
