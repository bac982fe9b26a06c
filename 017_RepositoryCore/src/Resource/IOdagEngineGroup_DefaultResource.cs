#pragma warning disable 0108

using System.Linq.Expressions;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
	/// <summary>
	/// Default-value endpoint for OdagEngineGroup. Its GET shares the path "/odagenginegroup" with
	/// the collection read and is told apart only by the "listentries" query name. listEntries
	/// defaults to true, and false asks for a sublist instead.
	/// </summary>
	public interface IOdagEngineGroup_DefaultResource
	{
		/// <summary>
		/// Gets a OdagEngineGroup entity with its default values. To get a new Id for the OdagEngineGroup use property Id.
		/// </summary>
		/// <param name="listEntries">Provide a sublist of OdagEngineGroup by setting this property to FALSE. Default is to provide all OdagEngineGroup.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/odagenginegroup?listentries={listEntries}", Public = true, ID = "36772bfe-a1aa-e160-c791-06474d5cb3b8")]
		OdagEngineGroup GetDefault(bool listEntries = true);
	}
}
