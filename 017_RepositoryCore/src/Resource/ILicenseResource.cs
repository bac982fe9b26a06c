/*
 * Declares REST routes for a single License: read, add, update, delete, plus a refresh and a key
 * lookup. The templates start at '?' or '/' with no entity path, unlike the other resource
 * interfaces. Add and Update take an optional control query string.
 */
using System;
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Repository.Core.Resource
{
  public interface ILicenseResource
  {
    /// <summary>
    /// The global:: qualifier makes name lookup start at the root namespace, so
    /// Repository.Domain.Model.License resolves without a using directive and cannot be captured by
    /// a nearer name.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "?privileges={appendPrivileges}",
      Public = true,
      ID = "c2ad7a6d-436d-4208-ab81-27657f6f6414")]
    global::Repository.Domain.Model.License Get(bool appendPrivileges = false);

    /// <summary>
    /// Both control and appendPrivileges come from the query string, and the License comes from the
    /// body.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.POST,
      URITemplate = "?control={control}&privileges={appendPrivileges}",
      BodyParameter = "item",
      Public = true,
      ID = "e4926935-e308-4e0e-b871-2bcd2a836563")]
    global::Repository.Domain.Model.License Add(global::Repository.Domain.Model.License item, string control = null, bool appendPrivileges = false);

    [RESTMethod(
      Method = HTTPMethod.PUT,
      URITemplate = "/{id}?control={control}&privileges={appendPrivileges}",
      BodyParameter = "item",
      Public = true,
      ID = "cafa1655-6aa0-4eab-9a2c-a12ef50673a5")]
    global::Repository.Domain.Model.License Update(global::Repository.Domain.Model.License item, Guid id, string control = null, bool appendPrivileges = false);

    [RESTMethod(
      Method = HTTPMethod.DELETE,
      URITemplate = "/{id}",
      Public = true,
      ID = "9b9a1a4f-ff0b-8658-0bba-96de7b5f3f65")]
    void Delete(Guid id);

    /// <summary>
    /// Refresh and GetKey are the only routes in this document with Public = false; Refresh takes
    /// no parameters and returns nothing.
    /// </summary>
    [RESTMethod(
      Method = HTTPMethod.POST,
      URITemplate = "/refresh",
      Public = false,
      ID = "760eacf3-c1cc-449c-b0a2-7107529ab9e0")]
    void Refresh();

    [RESTMethod(
      Method = HTTPMethod.GET,
      URITemplate = "/key",
      Public = false,
      ID = "5ab1b55d-ad2c-4c2f-89f7-e1406e0c06df")]
    string GetKey();
  }
}
