/*
 * Exposes UserSyncTask records over REST through three interfaces that differ in scope. The first
 * gives direct CRUD on /usersynctask, the second returns a default object, and the third lists,
 * counts, edits synthetically, builds tables and deletes by selection. Each method's RESTMethod
 * attribute holds its route, verb, an ID string and Public = true, and an implementing class gives
 * the behaviour. The signatures match the User contracts word for word, with RootType aliased to
 * UserSyncTask.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using RootType = Repository.Domain.Model.UserSyncTask;
using SelectionType = Repository.Domain.Model.Selection;
namespace Repository.Core.Resource {
    /// <summary>
    /// Delete returns nothing, while Add and Update return a RootType, with appendPrivileges passed
    /// through the privileges query key.
    /// </summary>
    public interface IUserSyncTask_CrudResource {
        [RESTMethod(URITemplate = "/usersynctask/{id}?privileges={appendPrivileges}", Method = HTTPMethod.GET, ID = "a1567326-a7fb-4cc8-7a19-a773b52663b9", Public = true)]
        RootType Get(System.Guid id, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/usersynctask?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, ID = "267d9269-7df4-5383-106b-e43e94f94dcf", Public = true)]
        System.Collections.Generic.List<RootType> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/usersynctask/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, ID = "6be468d4-f06e-2c05-56fb-079b84548f5c", Public = true)]
        System.Collections.Generic.List<RootType> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);
        /// <summary>
        /// Count routes bind only filter; neither orderby nor privileges reaches them.
        /// </summary>
        [RESTMethod(URITemplate = "/usersynctask/count?filter={filter}", Method = HTTPMethod.GET, ID = "ba446475-1525-586a-b3df-c487d2302995", Public = true)]
        int GetCount(string filter = null);
        [RESTMethod(URITemplate = "/usersynctask?privileges={appendPrivileges}", Method = HTTPMethod.POST, ID = "237798c2-e8de-a289-4b41-219043d5c010", Public = true, BodyParameter = "item")]
        RootType Add(RootType item, bool appendPrivileges = false);
        /// <summary>
        /// AddMany takes and returns a List of RootType. Its body parameter is the plural items,
        /// while Add's is item.
        /// </summary>
        [RESTMethod(URITemplate = "/usersynctask/many?privileges={appendPrivileges}", Method = HTTPMethod.POST, ID = "6145d1f9-bdda-b5ef-235b-5abec26bbe6e", Public = true, BodyParameter = "items")]
        System.Collections.Generic.List<RootType> AddMany(System.Collections.Generic.List<RootType> items, bool appendPrivileges = false);
        /// <summary>
        /// PreviewCreatePrivilege returns a bool and PreviewPrivileges returns a list of strings.
        /// Both read a posted item that has no id in the path.
        /// </summary>
        [RESTMethod(URITemplate = "/usersynctask/previewcreateprivilege", Method = HTTPMethod.POST, ID = "6e015045-fed0-6277-18f4-bafcdceb9c15", Public = true, BodyParameter = "item")]
        bool PreviewCreatePrivilege(RootType item);
        /// <summary>
        /// The default is the same as in the User contract: 4294967295L, which is 0xFFFFFFFF.
        /// </summary>
        [RESTMethod(URITemplate = "/usersynctask/previewprivileges?privilegesFilter={privilegesFilter}", Method = HTTPMethod.POST, ID = "29c98e7d-5972-956f-778f-ddf624ec8306", Public = true, BodyParameter = "item")]
        System.Collections.Generic.List<System.String> PreviewPrivileges(RootType item, long privilegesFilter = 4294967295L);
        /// <summary>
        /// The route text matches Get above apart from the verb, so GET and PUT on
        /// /usersynctask/{id} reach different methods.
        /// </summary>
        [RESTMethod(URITemplate = "/usersynctask/{id}?privileges={appendPrivileges}", Method = HTTPMethod.PUT, ID = "e0d83272-6173-3a1b-c122-12122532b66d", Public = true, BodyParameter = "item", CanPartialUpdate = true)]
        RootType Update(RootType item, System.Guid id, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/usersynctask/{id}", Method = HTTPMethod.DELETE, ID = "43c98c9a-7029-2754-d0bc-33efc90f0af0", Public = true)]
        void Delete(System.Guid id);
    }
    public interface IUserSyncTask_DefaultResource {
        /// <summary>
        /// This route shares GET /usersynctask with GetAllAsCondensed, and the two are told apart
        /// only by their query key names.
        /// </summary>
        [RESTMethod(URITemplate = "/usersynctask?listentries={listEntries}", Method = HTTPMethod.GET, ID = "7e3c49d6-536d-33c9-4a40-f513f4a3c177", Public = true)]
        RootType GetDefault(bool listEntries = true);
    }
    /// <summary>
    /// In each method that has an id parameter, the id fills the segment after /selection, not an
    /// id of a UserSyncTask record.
    /// </summary>
    public interface IUserSyncTask_SelectionTableResource {
        [RESTMethod(URITemplate = "/selection/{id}/usersynctask?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, ID = "967f67cd-b37a-4b43-8164-8f0c15d9e572", Public = true)]
        System.Collections.Generic.List<RootType> GetAllAsCondensedBySelection(System.Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/selection/{id}/usersynctask/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, ID = "d5d290a6-c15f-51bd-0fd6-482102b6b239", Public = true)]
        System.Collections.Generic.List<RootType> GetAllBySelection(System.Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/selection/{id}/usersynctask/count?filter={filter}", Method = HTTPMethod.GET, ID = "20e5c320-b6cd-3a0e-c727-9909824d1510", Public = true)]
        int GetCountBySelection(System.Guid id, string filter = null);
        [RESTMethod(URITemplate = "/selection/{id}/usersynctask/synthetic?filter={filter}&privileges={appendPrivileges}", Method = HTTPMethod.GET, ID = "1183b6bd-5404-88b1-bc23-035f973759a0", Public = true)]
        SyntheticRootEntity GetSyntheticBySelection(System.Guid id, string filter = null, bool appendPrivileges = false);
        /// <summary>
        /// CreateTable and CreateTableBySelection take the same query options. Only the latter adds
        /// the /selection/{id} prefix, with its id parameter placed after the body parameter.
        /// </summary>
        [RESTMethod(URITemplate = "/usersynctask/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", Method = HTTPMethod.POST, ID = "d71554e8-73c8-8226-1cef-3d28af86f63e", Public = true, BodyParameter = "tableDefinition")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        [RESTMethod(URITemplate = "/selection/{id}/usersynctask/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", Method = HTTPMethod.POST, ID = "f33a4a02-85c0-7b53-381c-eb5cab943e99", Public = true, BodyParameter = "tableDefinition")]
        Table CreateTableBySelection(TableDefinition tableDefinition, System.Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        /// <summary>
        /// This POST has no body, only an optional filter, and returns the SelectionType alias,
        /// which is Selection.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/usersynctask?filter={filter}", Method = HTTPMethod.POST, ID = "06103ec0-13b6-6a93-5c33-88ce9481b61b", Public = true)]
        SelectionType CreateSelectionByType(string filter = null);
        [RESTMethod(URITemplate = "/selection/{id}/usersynctask/synthetic?filter={filter}", Method = HTTPMethod.PUT, ID = "f5e2bde6-ef29-ca7d-da42-25e80b60c412", Public = true, BodyParameter = "item")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, System.Guid id, string filter = null);
        /// <summary>
        /// This is a DELETE on the same path as the condensed GET above, narrowed by the optional
        /// filter.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/{id}/usersynctask?filter={filter}", Method = HTTPMethod.DELETE, ID = "983d7e36-4870-3164-7320-6fbc55d3e446", Public = true)]
        void DeleteBySelection(System.Guid id, string filter = null);
    }
}
