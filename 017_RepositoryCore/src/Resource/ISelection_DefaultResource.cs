using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
	/// <summary>
	/// GetDefault uses the same /selection path as GetAllAsCondensed and differs only in its query
	/// parameter, listentries. listEntries defaults to true.
	/// </summary>
	public interface ISelection_DefaultResource
	{
		/// <summary>
		/// Returns the default item from the Repository
		/// </summary>
		/// <returns>An item of the defined type</returns>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/selection?listentries={listEntries}",ID = "88acf72e-70f6-1c42-4794-242d36ae2299")]
		Selection GetDefault(bool listEntries = true);
	}
}
