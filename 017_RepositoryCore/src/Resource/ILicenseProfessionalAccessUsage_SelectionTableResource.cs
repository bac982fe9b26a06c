/*
 * Declares REST routes that list, count and tabulate LicenseProfessionalAccessUsage items, either
 * for the whole type or for the selection whose Guid sits in
 * /selection/{id}/license/professionalaccessusage. Table routes read a TableDefinition from the
 * body and take paging and sorting from the query string. Unlike the group and type selection
 * interfaces, it has no route that updates or deletes a selection's items.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
  public interface ILicenseProfessionalAccessUsage_SelectionTableResource
  {
    /// <summary>
    /// The selection id comes first, and filter, orderBy and appendPrivileges are optional with
    /// null or false defaults.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/selection/{id}/license/professionalaccessusage?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
      Public = true,
      ID = "2b70eaf5-fc36-cbe7-2030-e9637a71024a")]
    List<LicenseProfessionalAccessUsage> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

    /// <summary>
    /// Differs from GetAllAsCondensedBySelection only by the /full segment.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/selection/{id}/license/professionalaccessusage/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
      Public = true,
      ID = "0b747ef7-acfa-07a1-2fc0-ccdc6c3acc17")]
    List<LicenseProfessionalAccessUsage> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/selection/{id}/license/professionalaccessusage/count?filter={filter}",
      Public = true,
      ID = "8fb5cb67-3a5c-ae8e-57cd-7bb2fcc64497")]
    int GetCountBySelection(Guid id, string filter = null);

    /// <summary>
    /// Returns one SyntheticRootEntity rather than a list and takes no orderBy.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/selection/{id}/license/professionalaccessusage/synthetic?filter={filter}&privileges={appendPrivileges}",
      Public = true,
      ID = "8818d66d-7fc5-a998-e254-830005a8d795")]
    SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

    /// <summary>
    /// skip and take default to 0 and orderAscending to true; this path has no selection id.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.POST,
      URITemplate = "/license/professionalaccessusage/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}",
      BodyParameter = "tableDefinition",
      Public = true,
      ID = "3ef3173b-5d3b-800f-7355-ac5be9c6c6be")]
    Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

    /// <summary>
    /// Takes CreateTable's query parameters, with the selection id added after the body parameter.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.POST,
      URITemplate = "/selection/{id}/license/professionalaccessusage/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}",
      BodyParameter = "tableDefinition",
      Public = true,
      ID = "ff109f8b-2186-b87e-336a-3c670cb62338")]
    Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

    /// <summary>
    /// POST with no body and no id; the filter is the only input.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.POST,
      URITemplate = "/selection/license/professionalaccessusage?filter={filter}",
      Public = true,
      ID = "bb153ed6-a266-4e97-acb7-7cfbf5cd528d")]
    Selection CreateSelectionByType(string filter = null);
  }
}
