/*
 * Declares one public GET route that returns a single LicenseAnalyzerAccessUsage, reading its
 * listEntries flag from the listentries query value.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
	// Default entry for LicenseAnalyzerAccessUsage
	public interface ILicenseAnalyzerAccessUsage_DefaultResource
	{
		/// <summary>
		/// If the listentries value is omitted, listEntries stays true.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/license/analyzeraccessusage?listentries={listEntries}", ID = "f46306e9-ffd0-6cfb-9fe1-0cabfe37ca67")]
		LicenseAnalyzerAccessUsage GetDefault(bool listEntries = true);
	}
}
