/*
 * Declares a single GET route, GetDefault, which returns one LicenseProfessionalAccessUsage;
 * listentries defaults to true, unlike the false privilege flags elsewhere.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
  public interface ILicenseProfessionalAccessUsage_DefaultResource
  {
    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/license/professionalaccessusage?listentries={listEntries}",
      Public = true,
      ID = "bc7c5acd-1d2a-a061-a8a3-5ff960f301b6")]
    LicenseProfessionalAccessUsage GetDefault(bool listEntries = true);
  }
}
