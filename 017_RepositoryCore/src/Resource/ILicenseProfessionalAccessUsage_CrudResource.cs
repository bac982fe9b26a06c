/*
 * Declares REST routes for LicenseProfessionalAccessUsage items: one item by id, two list forms, a
 * count, and a privilege preview for an item sent in the body. Unlike the group and type
 * resources, this contract has no add, update or delete route.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
  public interface ILicenseProfessionalAccessUsage_CrudResource
  {
    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/license/professionalaccessusage/{id}?privileges={appendPrivileges}",
      Public = true,
      ID = "101d63d8-9a6f-f969-e2d4-86f5ba1aa782")]
    LicenseProfessionalAccessUsage Get(Guid id, bool appendPrivileges = false);

    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/license/professionalaccessusage?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
      Public = true,
      ID = "f750b5da-5d9c-85a0-73ca-3f086aa4b472")]
    List<LicenseProfessionalAccessUsage> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

    /// <summary>
    /// Differs from GetAllAsCondensed only by the /full segment.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/license/professionalaccessusage/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
      Public = true,
      ID = "d609d7c9-527e-3632-20b8-3efa5b83a0c1")]
    List<LicenseProfessionalAccessUsage> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/license/professionalaccessusage/count?filter={filter}",
      Public = true,
      ID = "2b966299-34eb-8030-b72e-2e1331b59f48")]
    int GetCount(string filter = null);

    /// <summary>
    /// Uses POST because the item travels in the body; the privilegesFilter default of 4294967295
    /// is 0xFFFFFFFF, with all low 32 bits set.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.POST,
      URITemplate = "/license/professionalaccessusage/previewprivileges?privilegesFilter={privilegesFilter}",
      BodyParameter = "item",
      Public = true,
      ID = "0c486d05-3d9f-c2b4-d7d5-aa74f95fba48")]
    List<string> PreviewPrivileges(LicenseProfessionalAccessUsage item, long privilegesFilter = 4294967295);
  }
}
