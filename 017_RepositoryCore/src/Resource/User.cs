/*
 * Defines three REST contracts over the User model: create, read, update and delete routes under
 * /user, one route for a default object, and routes scoped to a selection under
 * /selection/{id}/user that also build tables. Each RESTMethod attribute ties a method to a URI
 * template, a verb and an ID string. Where BodyParameter is set, it names the parameter carried in
 * the request body rather than the template. User is named only through the RootType alias, so
 * every signature follows it.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using RootType = Repository.Domain.Model.User;
using SelectionType = Repository.Domain.Model.Selection;
namespace Repository.Core.Resource {
    public interface IUser_CrudResource {
        /// <summary>
        /// The list routes /user/full and /user/count put a literal segment where this template has
        /// {id}, at the same path depth.
        /// </summary>
        [RESTMethod(URITemplate = "/user/{id}?privileges={appendPrivileges}", Method = HTTPMethod.GET, ID = "ffa73508-8e6c-e931-f629-de6ae9bf36b9", Public = true)]
        RootType Get(System.Guid id, bool appendPrivileges = false);
        /// <summary>
        /// The query key is lower-case orderby, while the placeholder and parameter are orderBy.
        /// Placeholders are spelled as parameter names, so renaming a parameter means editing the
        /// template to keep them in step.
        /// </summary>
        [RESTMethod(URITemplate = "/user?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, ID = "347fa5e1-c8a3-fd66-8231-3270185490b3", Public = true)]
        System.Collections.Generic.List<RootType> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/user/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, ID = "b8db1960-6c72-3e57-620d-27017318f1f1", Public = true)]
        System.Collections.Generic.List<RootType> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/user/count?filter={filter}", Method = HTTPMethod.GET, ID = "7628faef-8f08-3c87-1dfb-bb2593d131e5", Public = true)]
        int GetCount(string filter = null);
        /// <summary>
        /// Add posts one item on /user and AddMany posts a list on /user/many. The body parameters
        /// item and items do not appear in the templates.
        /// </summary>
        [RESTMethod(URITemplate = "/user?privileges={appendPrivileges}", Method = HTTPMethod.POST, ID = "c0f73297-1f12-c366-19b0-92c0d4911285", Public = true, BodyParameter = "item")]
        RootType Add(RootType item, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/user/many?privileges={appendPrivileges}", Method = HTTPMethod.POST, ID = "2579346e-20d5-80d6-c139-ab8f7fa8ac35", Public = true, BodyParameter = "items")]
        System.Collections.Generic.List<RootType> AddMany(System.Collections.Generic.List<RootType> items, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/user/previewcreateprivilege", Method = HTTPMethod.POST, ID = "a854c8c0-ca8e-490a-0664-93cf17ddd539", Public = true, BodyParameter = "item")]
        bool PreviewCreatePrivilege(RootType item);
        /// <summary>
        /// privilegesFilter defaults to 4294967295, which is 2^32 − 1, the largest unsigned 32-bit
        /// value, held in a long. Callers that omit the key get that value.
        /// </summary>
        [RESTMethod(URITemplate = "/user/previewprivileges?privilegesFilter={privilegesFilter}", Method = HTTPMethod.POST, ID = "ab658537-7160-87c8-e76d-1e8ccf9305ce", Public = true, BodyParameter = "item")]
        System.Collections.Generic.List<System.String> PreviewPrivileges(RootType item, long privilegesFilter = 4294967295L);
        /// <summary>
        /// This PUT takes the id from the path and the item from the body. CanPartialUpdate is set
        /// only on the Update routes in these files.
        /// </summary>
        [RESTMethod(URITemplate = "/user/{id}?privileges={appendPrivileges}", Method = HTTPMethod.PUT, ID = "2c253ea2-e491-85ba-261c-79b18e2c1cf6", Public = true, BodyParameter = "item", CanPartialUpdate = true)]
        RootType Update(RootType item, System.Guid id, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/user/{id}", Method = HTTPMethod.DELETE, ID = "253ac1fe-810e-8ceb-1885-a9ddea9c83c2", Public = true)]
        void Delete(System.Guid id);
    }
    /// <summary>
    /// GetDefault uses GET on /user, as GetAllAsCondensed does, and the two differ only in their
    /// query keys: listentries versus filter, orderby and privileges. listEntries defaults to true,
    /// while appendPrivileges defaults to false.
    /// </summary>
    public interface IUser_DefaultResource {
        [RESTMethod(URITemplate = "/user?listentries={listEntries}", Method = HTTPMethod.GET, ID = "6fd6488f-648f-af80-df23-4aaec4233cc4", Public = true)]
        RootType GetDefault(bool listEntries = true);
    }
    /// <summary>
    /// This interface matches the selection-table contracts of the other models here, with user as
    /// the model segment.
    /// </summary>
    public interface IUser_SelectionTableResource {
        [RESTMethod(URITemplate = "/selection/{id}/user?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, ID = "cae49284-ca3b-3e60-9acb-75578a35abca", Public = true)]
        System.Collections.Generic.List<RootType> GetAllAsCondensedBySelection(System.Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/selection/{id}/user/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, ID = "5681e3aa-fa5c-11c8-9557-59d4f5b917e3", Public = true)]
        System.Collections.Generic.List<RootType> GetAllBySelection(System.Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/selection/{id}/user/count?filter={filter}", Method = HTTPMethod.GET, ID = "a2b3ecac-44e3-15ed-5a84-241fe9c4528b", Public = true)]
        int GetCountBySelection(System.Guid id, string filter = null);
        [RESTMethod(URITemplate = "/selection/{id}/user/synthetic?filter={filter}&privileges={appendPrivileges}", Method = HTTPMethod.GET, ID = "0d0f9b3c-61c7-eaa3-5ff3-ef19e813408c", Public = true)]
        SyntheticRootEntity GetSyntheticBySelection(System.Guid id, string filter = null, bool appendPrivileges = false);
        /// <summary>
        /// The TableDefinition comes from the body, and the query options default to skip 0, take
        /// 0, sortColumn null and orderAscending true.
        /// </summary>
        [RESTMethod(URITemplate = "/user/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", Method = HTTPMethod.POST, ID = "e3462782-123d-5fde-db56-5f12ba6269f3", Public = true, BodyParameter = "tableDefinition")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        [RESTMethod(URITemplate = "/selection/{id}/user/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", Method = HTTPMethod.POST, ID = "26ab261c-67ff-9096-a5d2-7e628a123453", Public = true, BodyParameter = "tableDefinition")]
        Table CreateTableBySelection(TableDefinition tableDefinition, System.Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        [RESTMethod(URITemplate = "/selection/user?filter={filter}", Method = HTTPMethod.POST, ID = "fada10cb-7e63-467f-4178-1bd53d5866f8", Public = true)]
        SelectionType CreateSelectionByType(string filter = null);
        /// <summary>
        /// This is a PUT to the path the synthetic GET above reads, taking the SyntheticRootEntity
        /// as its body. Unlike that GET, it has no privileges key.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/{id}/user/synthetic?filter={filter}", Method = HTTPMethod.PUT, ID = "70ce1ffc-3838-641d-1b6f-fb98eb5c7a95", Public = true, BodyParameter = "item")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, System.Guid id, string filter = null);
        [RESTMethod(URITemplate = "/selection/{id}/user?filter={filter}", Method = HTTPMethod.DELETE, ID = "ac7b0294-3d6d-6e74-d4b4-aedb405d4e47", Public = true)]
        void DeleteBySelection(System.Guid id, string filter = null);
    }
}
