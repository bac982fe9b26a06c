#pragma warning disable 0108

using System.Linq.Expressions;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
	/// <summary>
	/// Default-value endpoint for OdagLinkUsage. It collides on path with the collection GET
	/// "/odaglinkusage", and only the "listentries" query name separates the two routes.
	/// listEntries defaults to true.
	/// </summary>
	public interface IOdagLinkUsage_DefaultResource
	{
		/// <summary>
		/// Gets a OdagLinkUsage entity with its default values. To get a new Id for the OdagLinkUsage use property Id.
		/// </summary>
		/// <param name="listEntries">Provide a sublist of OdagLinkUsage by setting this property to FALSE. Default is to provide all OdagLinkUsage.</param>
		[RESTMethod(Method = HTTPMethod.GET, URITemplate = "/odaglinkusage?listentries={listEntries}", Public = true, ID = "8b6495fb-f53c-b8ab-6573-d761d1afb103")]
		OdagLinkUsage GetDefault(bool listEntries = true);
	}
}
