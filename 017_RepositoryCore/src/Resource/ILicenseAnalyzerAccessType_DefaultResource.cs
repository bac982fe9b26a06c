/*
 * Declares one public GET route that returns a single LicenseAnalyzerAccessType, reading its
 * listEntries flag from the listentries query value.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
	// Default entry for LicenseAnalyzerAccessType
	public interface ILicenseAnalyzerAccessType_DefaultResource
	{
		/// <summary>
		/// If the listentries value is omitted, listEntries stays true.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/license/analyzeraccesstype?listentries={listEntries}", ID = "fce27844-6e59-580d-4130-44358834daf2")]
		LicenseAnalyzerAccessType GetDefault(bool listEntries = true);
	}
}
