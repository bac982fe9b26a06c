/*
 * Declares a single GET route, GetDefault, which returns one LicenseProfessionalAccessGroup; its
 * listentries flag defaults to true, unlike the false privilege defaults in the sibling
 * interfaces.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
  public interface ILicenseProfessionalAccessGroup_DefaultResource
  {
    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/license/professionalaccessgroup?listentries={listEntries}",
      Public = true,
      ID = "18ea4639-1c37-797c-f208-748b64cc1bc4")]
    LicenseProfessionalAccessGroup GetDefault(bool listEntries = true);
  }
}
