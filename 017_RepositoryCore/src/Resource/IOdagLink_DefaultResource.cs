#pragma warning disable 0108

using System.Linq.Expressions;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
	/// <summary>
	/// Default-value endpoint for OdagLink. It shares the path "/odaglink" with the collection read
	/// and is told apart only by the "listentries" query name. listEntries defaults to true.
	/// </summary>
	public interface IOdagLink_DefaultResource
	{
		/// <summary>
		/// Gets a OdagLink entity with its default values. To get a new Id for the OdagLink use property Id.
		/// </summary>
		/// <param name="listEntries">Provide a sublist of OdagLink by setting this property to FALSE. Default is to provide all OdagLink.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/odaglink?listentries={listEntries}", Public = true, ID = "c3662a0c-fcc2-f779-d504-e92ec3393b8b")]
		OdagLink GetDefault(bool listEntries = true);
	}
}
