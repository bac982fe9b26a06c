/*
 * Declares a single GET route, GetDefault, which returns one LicenseProfessionalAccessType;
 * listentries defaults to true, not false like the privilege flags elsewhere.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
  public interface ILicenseProfessionalAccessType_DefaultResource
  {
    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/license/professionalaccesstype?listentries={listEntries}",
      Public = true,
      ID = "1805c232-ce32-2b39-a83e-a5517115d07a")]
    LicenseProfessionalAccessType GetDefault(bool listEntries = true);
  }
}
