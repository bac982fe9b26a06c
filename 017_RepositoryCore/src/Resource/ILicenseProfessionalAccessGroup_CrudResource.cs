/*
 * Declares the REST contract for LicenseProfessionalAccessGroup items under
 * /license/professionalaccessgroup. It covers reading one or many items, counting, adding,
 * updating, deleting and previewing privileges. Each method's RESTMethod attribute sets its HTTP
 * verb, a URI template whose {placeholders} match the method's parameter names, and a distinct ID.
 * Where a request body is read, BodyParameter names the parameter it fills. Most routes bind the
 * privileges query value to appendPrivileges, which is false by default.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
  public interface ILicenseProfessionalAccessGroup_CrudResource
  {
    /// <summary>
    /// The Guid comes from the path segment, and the privileges query value may be left out, which
    /// leaves appendPrivileges false.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/license/professionalaccessgroup/{id}?privileges={appendPrivileges}",
      Public = true,
      ID = "a0d1ada6-7481-9a9b-7c7a-d3286d711eb7")]
    LicenseProfessionalAccessGroup Get(Guid id, bool appendPrivileges = false);

    /// <summary>
    /// This route uses the same GET path as GetDefault in the default resource interface, and the
    /// two templates differ only in their query names.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/license/professionalaccessgroup?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
      Public = true,
      ID = "e5080272-0b69-5702-4bbe-1735ce018028")]
    List<LicenseProfessionalAccessGroup> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

    /// <summary>
    /// Same parameters and element type as GetAllAsCondensed; only the /full path segment tells the
    /// two routes apart.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/license/professionalaccessgroup/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
      Public = true,
      ID = "288b96e1-5522-a481-c5bc-15586d0051f9")]
    List<LicenseProfessionalAccessGroup> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/license/professionalaccessgroup/count?filter={filter}",
      Public = true,
      ID = "55b78e19-ee22-a7a6-f454-a5cc14542a9d")]
    int GetCount(string filter = null);

    /// <summary>
    /// The item is read from the body. The path is shared with the GET list routes, but the verb
    /// differs.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.POST,
      URITemplate = "/license/professionalaccessgroup?privileges={appendPrivileges}",
      BodyParameter = "item",
      Public = true,
      ID = "70df239d-88c7-cd9a-69f4-4541b4fe970d")]
    LicenseProfessionalAccessGroup Add(LicenseProfessionalAccessGroup item, bool appendPrivileges = false);

    [RESTMethod(
      Method = HTTPMethod.POST,
      URITemplate = "/license/professionalaccessgroup/many?privileges={appendPrivileges}",
      BodyParameter = "items",
      Public = true,
      ID = "df69aae2-10ca-adfd-f46b-41b099dc4526")]
    List<LicenseProfessionalAccessGroup> AddMany(List<LicenseProfessionalAccessGroup> items, bool appendPrivileges = false);

    [RESTMethod(
      Method = HTTPMethod.POST,
      URITemplate = "/license/professionalaccessgroup/previewcreateprivilege",
      BodyParameter = "item",
      Public = true,
      ID = "cd21bb48-df7d-001b-e5a7-f85f1a916a6e")]
    bool PreviewCreatePrivilege(LicenseProfessionalAccessGroup item);

    /// <summary>
    /// The default 4294967295 equals 0xFFFFFFFF, so every one of the low 32 bits is set and the
    /// upper 32 are clear.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.POST,
      URITemplate = "/license/professionalaccessgroup/previewprivileges?privilegesFilter={privilegesFilter}",
      BodyParameter = "item",
      Public = true,
      ID = "808be6e2-1035-0e81-811f-7e8ed57795ac")]
    List<string> PreviewPrivileges(LicenseProfessionalAccessGroup item, long privilegesFilter = 4294967295);

    /// <summary>
    /// The id comes from the path and the item from the body; this is the only route in the
    /// interface with CanPartialUpdate set.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.PUT,
      URITemplate = "/license/professionalaccessgroup/{id}?privileges={appendPrivileges}",
      BodyParameter = "item",
      CanPartialUpdate = true,
      Public = true,
      ID = "0ca5a4b7-7b43-4425-de77-964c101d327f")]
    LicenseProfessionalAccessGroup Update(LicenseProfessionalAccessGroup item, Guid id, bool appendPrivileges = false);

    [RESTMethod(
      Method = HTTPMethod.DELETE,
      URITemplate = "/license/professionalaccessgroup/{id}",
      Public = true,
      ID = "7010f772-71dd-0e2f-ca08-a870653a3990")]
    void Delete(Guid id);
  }
}
