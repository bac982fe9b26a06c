/*
 * Declares REST routes that list, count, tabulate and change selections of
 * LicenseProfessionalAccessGroup items. Most templates carry a selection Guid in the path as
 * /selection/{id}/license/professionalaccessgroup, bound to the id parameter. CreateTable and
 * CreateSelectionByType have no {id}, so their input is the whole type plus an optional filter.
 * The table routes read a TableDefinition from the request body and take paging (skip, take) and
 * sorting (sortColumn, orderAscending) from the query string.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
  public interface ILicenseProfessionalAccessGroup_SelectionTableResource
  {
    /// <summary>
    /// Takes the same filter, orderBy and appendPrivileges defaults as the unscoped list route,
    /// with the selection id added first.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/selection/{id}/license/professionalaccessgroup?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
      Public = true,
      ID = "4e95ab80-75f8-4efd-09be-0c3fc681e18c")]
    List<LicenseProfessionalAccessGroup> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

    /// <summary>
    /// Differs from GetAllAsCondensedBySelection only by the /full segment.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/selection/{id}/license/professionalaccessgroup/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
      Public = true,
      ID = "8688d33a-06d7-1df3-0528-348f2bb6c69c")]
    List<LicenseProfessionalAccessGroup> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/selection/{id}/license/professionalaccessgroup/count?filter={filter}",
      Public = true,
      ID = "4f7e2fa9-1bec-631a-4d50-7257db3c533d")]
    int GetCountBySelection(Guid id, string filter = null);

    /// <summary>
    /// Returns a single SyntheticRootEntity rather than a list, and the route takes no orderBy.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/selection/{id}/license/professionalaccessgroup/synthetic?filter={filter}&privileges={appendPrivileges}",
      Public = true,
      ID = "1fc29fc9-f8fc-195b-b815-3319e0fa5186")]
    SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

    /// <summary>
    /// skip and take default to 0 and orderAscending to true. The route sits outside /selection and
    /// takes no id.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.POST,
      URITemplate = "/license/professionalaccessgroup/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}",
      BodyParameter = "tableDefinition",
      Public = true,
      ID = "1cc9d236-eb5e-b675-b73b-7959fde1bd61")]
    Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

    /// <summary>
    /// Has the same query parameters as CreateTable; the selection id comes second, after the body
    /// parameter.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.POST,
      URITemplate = "/selection/{id}/license/professionalaccessgroup/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}",
      BodyParameter = "tableDefinition",
      Public = true,
      ID = "7c3c6b7b-8ca0-8ec5-1f2e-44877665f01c")]
    Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

    /// <summary>
    /// POST with no body and no path id; the optional filter is the only input.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.POST,
      URITemplate = "/selection/license/professionalaccessgroup?filter={filter}",
      Public = true,
      ID = "a28537ec-400d-0e47-0d32-5bde7aa784e8")]
    Selection CreateSelectionByType(string filter = null);

    /// <summary>
    /// Shares its path with GetSyntheticBySelection but uses PUT, reads a SyntheticRootEntity from
    /// the body and returns nothing.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.PUT,
      URITemplate = "/selection/{id}/license/professionalaccessgroup/synthetic?filter={filter}",
      BodyParameter = "item",
      Public = true,
      ID = "6496cb3f-a3f8-c016-f65b-6dd2378c6083")]
    void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

    [RESTMethod(
      Method = HTTPMethod.DELETE,
      URITemplate = "/selection/{id}/license/professionalaccessgroup?filter={filter}",
      Public = true,
      ID = "adbd4c15-404a-1032-8193-4f553b33d272")]
    void DeleteBySelection(Guid id, string filter = null);
  }
}
