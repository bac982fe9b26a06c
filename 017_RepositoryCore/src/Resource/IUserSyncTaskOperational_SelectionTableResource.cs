/*
 * Declares the HTTP routes for UserSyncTaskOperational records reached through a stored selection.
 * Each method carries a RESTMethod attribute that ties it to a URI template, an HTTP verb and an
 * ID string, and the template placeholders are spelled as the parameter names. RootType and
 * SelectionType are aliases, so the signatures name the model types only through them. A class
 * implementing the interface supplies the behaviour.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using RootType = Repository.Domain.Model.UserSyncTaskOperational;
using SelectionType = Repository.Domain.Model.Selection;
namespace Repository.Core.Resource {
    /// <summary>
    /// Every route but CreateTable and CreateSelectionByType puts a selection Guid in the {id}
    /// segment after /selection. CreateSelectionByType is the one method here that returns a
    /// SelectionType.
    /// </summary>
    public interface IUserSyncTaskOperational_SelectionTableResource {
        /// <summary>
        /// This route shares GET and its query keys with GetAllBySelection below and differs from
        /// it only by the trailing /full segment. The query key is lower-case orderby, while the
        /// placeholder and the parameter are orderBy.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/{id}/usersynctaskoperational?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, ID = "00458802-a875-a045-125d-dc0b64e2a9aa", Public = true)]
        System.Collections.Generic.List<RootType> GetAllAsCondensedBySelection(System.Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/selection/{id}/usersynctaskoperational/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, ID = "b4b0ffb5-fa68-dec7-1722-8dad377c2170", Public = true)]
        System.Collections.Generic.List<RootType> GetAllBySelection(System.Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/selection/{id}/usersynctaskoperational/count?filter={filter}", Method = HTTPMethod.GET, ID = "3c5bb74e-b626-d979-8c1e-14b419a2c164", Public = true)]
        int GetCountBySelection(System.Guid id, string filter = null);
        [RESTMethod(URITemplate = "/selection/{id}/usersynctaskoperational/synthetic?filter={filter}&privileges={appendPrivileges}", Method = HTTPMethod.GET, ID = "6b835631-ca10-4285-8715-be4028d319cb", Public = true)]
        SyntheticRootEntity GetSyntheticBySelection(System.Guid id, string filter = null, bool appendPrivileges = false);
        /// <summary>
        /// This route is a POST because BodyParameter names tableDefinition as the request body, so
        /// it is absent from the template. skip, take, sortColumn and orderAscending come from the
        /// query string with the defaults shown.
        /// </summary>
        [RESTMethod(URITemplate = "/usersynctaskoperational/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", Method = HTTPMethod.POST, ID = "718d3c78-d970-d5f5-c086-417f84799c90", Public = true, BodyParameter = "tableDefinition")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        [RESTMethod(URITemplate = "/selection/{id}/usersynctaskoperational/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", Method = HTTPMethod.POST, ID = "bf0d4a34-0ab2-8381-f222-85d145ade16d", Public = true, BodyParameter = "tableDefinition")]
        Table CreateTableBySelection(TableDefinition tableDefinition, System.Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        [RESTMethod(URITemplate = "/selection/usersynctaskoperational?filter={filter}", Method = HTTPMethod.POST, ID = "29c56889-872e-539a-44bb-ff7ddf3adecd", Public = true)]
        SelectionType CreateSelectionByType(string filter = null);
        /// <summary>
        /// This is a PUT to the same path the synthetic GET above reads, with a SyntheticRootEntity
        /// body and no privileges key.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/{id}/usersynctaskoperational/synthetic?filter={filter}", Method = HTTPMethod.PUT, ID = "04599aec-a7da-5b27-7dc8-42eedd337e21", Public = true, BodyParameter = "item")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, System.Guid id, string filter = null);
        /// <summary>
        /// This is a DELETE on the same path as the condensed GET, narrowed only by the optional
        /// filter.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/{id}/usersynctaskoperational?filter={filter}", Method = HTTPMethod.DELETE, ID = "4d627724-3b1d-89b9-6af7-69194190e367", Public = true)]
        void DeleteBySelection(System.Guid id, string filter = null);
    }
}
