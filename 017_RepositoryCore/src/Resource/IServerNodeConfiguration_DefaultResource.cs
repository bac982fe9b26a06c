using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
	/// <summary>
	/// GetDefault shares its path with GetAllAsCondensed and differs only in the listentries query
	/// parameter, which defaults to true.
	/// </summary>
	public interface IServerNodeConfiguration_DefaultResource
	{
		/// <summary>
		/// Returns the default item from the Repository
		/// </summary>
		/// <returns>An item of the defined type</returns>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/servernodeconfiguration?listentries={listEntries}",ID = "02517614-8a38-17fd-5676-73e714329b13")]
		ServerNodeConfiguration GetDefault(bool listEntries = true);
	}
}
