/*
 * Declares one public GET route that returns a single LicenseAnalyzerTimeAccessType, reading its
 * listEntries flag from the listentries query value.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
	// Default entry for LicenseAnalyzerTimeAccessType
	public interface ILicenseAnalyzerTimeAccessType_DefaultResource
	{
		/// <summary>
		/// If the listentries value is omitted, listEntries stays true.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/license/analyzertimeaccesstype?listentries={listEntries}", ID = "974215c3-0386-d420-0a01-48a299271091")]
		LicenseAnalyzerTimeAccessType GetDefault(bool listEntries = true);
	}
}
