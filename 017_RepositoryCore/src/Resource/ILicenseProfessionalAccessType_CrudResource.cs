/*
 * Declares the REST contract for LicenseProfessionalAccessType items under
 * /license/professionalaccesstype. It covers reading one or many items, counting, adding,
 * updating, deleting and previewing privileges. Each RESTMethod attribute gives the HTTP verb, a
 * URI template whose {placeholders} match parameter names, and a distinct ID. BodyParameter marks
 * the parameter filled from the request body. The optional privileges query value binds to
 * appendPrivileges, which defaults to false.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
  public interface ILicenseProfessionalAccessType_CrudResource
  {
    /// <summary>
    /// The Guid is bound from the path; if the privileges value is omitted, appendPrivileges stays
    /// false.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/license/professionalaccesstype/{id}?privileges={appendPrivileges}",
      Public = true,
      ID = "c3062fe1-bca0-a603-37d8-5edbe26a358a")]
    LicenseProfessionalAccessType Get(Guid id, bool appendPrivileges = false);

    /// <summary>
    /// Shares its GET path with GetDefault in the default resource interface, and the two templates
    /// differ only in their query names.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/license/professionalaccesstype?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
      Public = true,
      ID = "141d31a7-72e7-7bfb-bb6b-8452006f44dd")]
    List<LicenseProfessionalAccessType> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

    /// <summary>
    /// Same parameters and element type as GetAllAsCondensed; only the /full path segment separates
    /// the two routes.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/license/professionalaccesstype/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
      Public = true,
      ID = "6ad5ff0e-97ff-e433-305b-a22735dc9124")]
    List<LicenseProfessionalAccessType> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/license/professionalaccesstype/count?filter={filter}",
      Public = true,
      ID = "5a939523-9eeb-4de1-4c63-a808d83fd7bb")]
    int GetCount(string filter = null);

    /// <summary>
    /// The item is taken from the body; the path is shared with the GET list routes, and only the
    /// verb differs.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.POST,
      URITemplate = "/license/professionalaccesstype?privileges={appendPrivileges}",
      BodyParameter = "item",
      Public = true,
      ID = "cf994f98-ae1e-3668-daf4-397638638f64")]
    LicenseProfessionalAccessType Add(LicenseProfessionalAccessType item, bool appendPrivileges = false);

    [RESTMethod(
      Method = HTTPMethod.POST,
      URITemplate = "/license/professionalaccesstype/many?privileges={appendPrivileges}",
      BodyParameter = "items",
      Public = true,
      ID = "7969c30d-0822-08a5-0853-ffa66bfdde16")]
    List<LicenseProfessionalAccessType> AddMany(List<LicenseProfessionalAccessType> items, bool appendPrivileges = false);

    [RESTMethod(
      Method = HTTPMethod.POST,
      URITemplate = "/license/professionalaccesstype/previewcreateprivilege",
      BodyParameter = "item",
      Public = true,
      ID = "eb1bee50-b543-9bc2-ac5f-c6f027b8c368")]
    bool PreviewCreatePrivilege(LicenseProfessionalAccessType item);

    /// <summary>
    /// The default 4294967295 equals 0xFFFFFFFF, so all low 32 bits are set and the upper 32 are
    /// clear.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.POST,
      URITemplate = "/license/professionalaccesstype/previewprivileges?privilegesFilter={privilegesFilter}",
      BodyParameter = "item",
      Public = true,
      ID = "d7832ac0-6e54-5c01-0609-34cd5826a69b")]
    List<string> PreviewPrivileges(LicenseProfessionalAccessType item, long privilegesFilter = 4294967295);

    /// <summary>
    /// The id is bound from the path and the item from the body; this is the only route in the
    /// interface with CanPartialUpdate set.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.PUT,
      URITemplate = "/license/professionalaccesstype/{id}?privileges={appendPrivileges}",
      BodyParameter = "item",
      CanPartialUpdate = true,
      Public = true,
      ID = "a00c9c18-d61a-a3cb-1ceb-ae14620cc961")]
    LicenseProfessionalAccessType Update(LicenseProfessionalAccessType item, Guid id, bool appendPrivileges = false);

    [RESTMethod(
      Method = HTTPMethod.DELETE,
      URITemplate = "/license/professionalaccesstype/{id}",
      Public = true,
      ID = "13ff0f66-686a-dc2b-711b-99d26fd8f707")]
    void Delete(Guid id);
  }
}
