/*
 * Declares REST routes that list, count, tabulate and change selections of
 * LicenseProfessionalAccessType items. Most templates put a selection Guid in the path as
 * /selection/{id}/license/professionalaccesstype, bound to the id parameter. CreateTable and
 * CreateSelectionByType have no {id} and take only the type and an optional filter. The table
 * routes read a TableDefinition from the body, paging (skip, take) from the query string, and
 * sorting (sortColumn, orderAscending) from the query string too.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
  public interface ILicenseProfessionalAccessType_SelectionTableResource
  {
    /// <summary>
    /// Has the unscoped list route's optional filter, orderBy and appendPrivileges, with the
    /// selection id as the first parameter.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/selection/{id}/license/professionalaccesstype?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
      Public = true,
      ID = "54e1d448-7d8f-6b6f-0db2-241e2bf88c78")]
    List<LicenseProfessionalAccessType> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

    /// <summary>
    /// Differs from GetAllAsCondensedBySelection only by the /full segment.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/selection/{id}/license/professionalaccesstype/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
      Public = true,
      ID = "179bfe0e-61bd-3ac3-fc7d-ff9a1fb48cd3")]
    List<LicenseProfessionalAccessType> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/selection/{id}/license/professionalaccesstype/count?filter={filter}",
      Public = true,
      ID = "8809fbe8-65f4-11bf-e334-7d46c485e8cf")]
    int GetCountBySelection(Guid id, string filter = null);

    /// <summary>
    /// Returns one SyntheticRootEntity instead of a list and takes no orderBy.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/selection/{id}/license/professionalaccesstype/synthetic?filter={filter}&privileges={appendPrivileges}",
      Public = true,
      ID = "0a53f7dd-a1a2-fe08-d574-79e927b336d6")]
    SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

    /// <summary>
    /// skip and take default to 0 and orderAscending to true; the path is outside /selection and
    /// has no id.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.POST,
      URITemplate = "/license/professionalaccesstype/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}",
      BodyParameter = "tableDefinition",
      Public = true,
      ID = "626541b5-1e90-5cb6-dda1-076267efd0d5")]
    Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

    /// <summary>
    /// Has the same query parameters as CreateTable, with the selection id as the second parameter,
    /// after the body.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.POST,
      URITemplate = "/selection/{id}/license/professionalaccesstype/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}",
      BodyParameter = "tableDefinition",
      Public = true,
      ID = "400dbd74-807b-daf0-2029-dc56ae630b6e")]
    Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

    /// <summary>
    /// POST with no body and no path id; the optional filter is its only input.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.POST,
      URITemplate = "/selection/license/professionalaccesstype?filter={filter}",
      Public = true,
      ID = "48c5b5bb-eece-3c31-f55a-231f77a3d4bd")]
    Selection CreateSelectionByType(string filter = null);

    /// <summary>
    /// Uses the same path as GetSyntheticBySelection but with PUT, taking a SyntheticRootEntity
    /// from the body and returning void.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.PUT,
      URITemplate = "/selection/{id}/license/professionalaccesstype/synthetic?filter={filter}",
      BodyParameter = "item",
      Public = true,
      ID = "f4091782-8d16-bef2-8618-eb7eaef6e882")]
    void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

    [RESTMethod(
      Method = HTTPMethod.DELETE,
      URITemplate = "/selection/{id}/license/professionalaccesstype?filter={filter}",
      Public = true,
      ID = "4e044333-1806-d723-889d-288ebb761b07")]
    void DeleteBySelection(Guid id, string filter = null);
  }
}
