/*
 * Declares one public GET route that returns a single LicenseAnalyzerAccessGroup, reading its
 * listEntries flag from the listentries query value.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
	// Default entry for LicenseAnalyzerAccessGroup
	public interface ILicenseAnalyzerAccessGroup_DefaultResource
	{
		/// <summary>
		/// If the listentries value is omitted, listEntries stays true.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.Get, Public = true, URITemplate = "/license/analyzeraccessgroup?listentries={listEntries}", ID = "88f59d2b-ffe9-2361-d59b-a6281645ee9d")]
		LicenseAnalyzerAccessGroup GetDefault(bool listEntries = true);
	}
}
