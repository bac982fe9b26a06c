/*
 * Declares the contract of a REST service as interfaces whose methods carry no code. A RESTMethod
 * attribute on each method binds it to an HTTP verb, a URI template and an ID. Curly-brace
 * placeholders in a template line up with method parameters by name. Where a request carries a
 * body, BodyParameter names the one parameter that is absent from the template. The
 * selection-table interfaces repeat one pattern per entity type, while the legacy engine
 * interfaces use short relative templates built around an id segment. The engine, deleted-entity
 * and data-collection interfaces set Public to false, except IEngineServiceResource; the rest set
 * it true.
 */
namespace Repository.Core.Resource
{
    using System.Collections.Generic;
    using System;
    using Garvovex.Sense.Common.Communication.REST.Server;
    using global::Repository.Domain.Model;

    /// <summary>
    /// Endpoints over custom property definitions held in a selection, with the selection id in the
    /// {id} path segment. Query keys need not match parameter names: orderby binds orderBy and
    /// privileges binds appendPrivileges. Renaming a parameter therefore means editing every
    /// template that names it.
    /// </summary>
    public interface ICustomPropertyDefinition_SelectionTableResource
    {
        /// <summary>
        /// Defaults declared on an interface method apply only when a caller calls through the
        /// interface type. An implementing class's own defaults apply when it is called through the
        /// class, so keep the two sets of defaults in step.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/selection/{id}/custompropertydefinition?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
            ID = "b7faade7-a204-0c24-d669-9a8fc46a43c3",
            Public = true)]
        List<CustomPropertyDefinition> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Differs from GetAllAsCondensedBySelection only by the /full path segment and the ID.
        /// Both take the same filter, ordering and privileges parameters and return the same list
        /// type.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/selection/{id}/custompropertydefinition/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
            ID = "12b1613d-7133-1042-00a1-45a05dc3418f",
            Public = true)]
        List<CustomPropertyDefinition> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Takes only a filter, with no ordering or privileges parameters, and returns an int
        /// rather than a list.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/selection/{id}/custompropertydefinition/count?filter={filter}",
            ID = "d1cb28c1-1346-04a1-2e9e-54f91d44343a",
            Public = true)]
        int GetCountBySelection(Guid id, string filter = null);

        /// <summary>
        /// Returns one SyntheticRootEntity for the selection. UpdateSelectionBySynthetic below
        /// takes the same type as its body at the same path, using PUT instead of GET.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/selection/{id}/custompropertydefinition/synthetic?filter={filter}&privileges={appendPrivileges}",
            ID = "bb68372a-b859-bde4-c85f-ed593e344818",
            Public = true)]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

        /// <summary>
        /// The only member of this interface whose template lacks the /selection/{id} prefix.
        /// tableDefinition, named by BodyParameter, is the one parameter missing from the template.
        /// Filter, paging (skip, take) and sorting (sortColumn, orderAscending) come from the query
        /// string.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, 
            URITemplate = "/custompropertydefinition/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}",
            BodyParameter = "tableDefinition",
            ID = "8c2fb21b-1026-ec87-05a0-8291c6bf77de",
            Public = true)]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Same query parameters as CreateTable, scoped by the selection id in the path. The body
        /// parameter comes first in the signature, but binding goes by name and not by position.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, 
            URITemplate = "/selection/{id}/custompropertydefinition/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}",
            BodyParameter = "tableDefinition",
            ID = "098ff86c-1944-5cb5-6a75-bf32d22648c0",
            Public = true)]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Unlike the other members, it takes no selection id, only an optional filter, and it
        /// returns a Selection.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, 
            URITemplate = "/selection/custompropertydefinition?filter={filter}",
            ID = "8389b7a7-ffa6-588c-bffc-e733bbe477b0",
            Public = true)]
        Selection CreateSelectionByType(string filter = null);
        
        /// <summary>
        /// PUT to the same path that GetSyntheticBySelection reads, with the entity in the body as
        /// item. It returns nothing.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.PUT, 
            URITemplate = "/selection/{id}/custompropertydefinition/synthetic?filter={filter}",
            ID = "2901b9df-d0e2-e574-142e-7699135300e2",
            BodyParameter = "item",
            Public = true)]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

        /// <summary>
        /// DELETE over the entities in the selection. The filter is optional and the call returns
        /// nothing.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.DELETE, 
            URITemplate = "/selection/{id}/custompropertydefinition?filter={filter}",
            ID = "9f5122ee-cc16-efda-3629-416ccf848012",
            Public = true)]
        void DeleteBySelection(Guid id, string filter = null);
    }

    /// <summary>
    /// The template begins with the query string, so this endpoint adds no path segment of its own.
    /// </summary>
    public interface ICustomResource
    {
        /// <summary>
        /// Both arguments are optional strings. The return type is object, so the signature does
        /// not fix the shape of the response.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "?provider={provider}&args={args}",
            ID = "0634bdc0-5a29-4b0c-a56a-167fe0dfd6ea",
            Public = true)]
        object GetCustom(string provider = null, string args = null);
    }

    /// <summary>
    /// Settings and terms-acceptance endpoints, all flagged Public = false.
    /// </summary>
    public interface IDataCollectionResource
    {
        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/settings",
            ID = "ea8fea1a-9005-48ad-b8c4-1164cec11067",
            Public = false)]
        DataCollectionSettings GetSettings();

        /// <summary>
        /// Shares the /termsacceptance path with GetTermsAcceptance; only the verb, POST here and
        /// GET there, tells them apart. The accepted item travels in the body.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, 
            URITemplate = "/termsacceptance?privileges={appendPrivileges}",
            BodyParameter = "item",
            ID = "da9a0eaf-536d-4cc4-b172-67ae9e209344",
            Public = false)]
        TermsAcceptance AddTermsAcceptance(TermsAcceptance item, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/termsacceptance?privileges={appendPrivileges}",
            ID = "a39e213b-4fa2-4d60-af16-9efa2018dd09",
            Public = false)]
        TermsAcceptance GetTermsAcceptance(bool appendPrivileges = false);
    }

    /// <summary>
    /// Create, read, update and delete endpoints for data connections under the /dataconnection
    /// path. Single-item members put the id in the path.
    /// </summary>
    public interface IDataConnection_CrudResource
    {
        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/dataconnection/{id}?privileges={appendPrivileges}",
            ID = "54922034-61b4-0555-7991-74fda605ea2b",
            Public = true)]
        DataConnection Get(Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Same query keys as the selection-scoped list endpoints: orderby binds orderBy and
        /// privileges binds appendPrivileges.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/dataconnection?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
            ID = "bd52389a-f439-cb88-c32b-04203364ff1a",
            Public = true)]
        List<DataConnection> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/dataconnection/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
            ID = "bfcae1dd-6ea7-a4f6-b2d0-6d1959546837",
            Public = true)]
        List<DataConnection> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Counts matching data connections from a filter alone and returns an int.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/dataconnection/count?filter={filter}",
            ID = "a7498356-9abc-3636-f559-4e805874df34",
            Public = true)]
        int GetCount(string filter = null);

        [RESTMethod(Method = HTTPMethod.POST, 
            URITemplate = "/dataconnection?privileges={appendPrivileges}",
            BodyParameter = "item",
            ID = "c12fb851-c436-ea1b-6949-95768f620c99",
            Public = true)]
        DataConnection Add(DataConnection item, bool appendPrivileges = false);

        /// <summary>
        /// Bulk form of Add: the body parameter is the whole list, items, and the response is a
        /// list.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, 
            URITemplate = "/dataconnection/many?privileges={appendPrivileges}",
            BodyParameter = "items",
            ID = "55ae7360-987f-5930-8800-65e2bdb3d818",
            Public = true)]
        List<DataConnection> AddMany(List<DataConnection> items, bool appendPrivileges = false);

        /// <summary>
        /// POSTs a candidate item and gets back a bool. Unlike Add, it takes no privileges query
        /// parameter.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, 
            URITemplate = "/dataconnection/previewcreateprivilege",
            BodyParameter = "item",
            ID = "6dc1d517-c045-42d9-88c9-6bebbea49e94",
            Public = true)]
        bool PreviewCreatePrivilege(DataConnection item);

        /// <summary>
        /// The default 4294967295 equals 2^32 − 1, which is above int.MaxValue (2147483647). That
        /// is why the parameter is a long and the literal carries the L suffix.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, 
            URITemplate = "/dataconnection/previewprivileges?privilegesFilter={privilegesFilter}",
            BodyParameter = "item",
            ID = "9b81b0f1-eab9-3f0a-e3ba-e363f812e708",
            Public = true)]
        List<string> PreviewPrivileges(DataConnection item, long privilegesFilter = 4294967295L);

        /// <summary>
        /// The only member in these interfaces marked CanPartialUpdate = true. The id comes from
        /// the path and the item from the body.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.PUT, 
            URITemplate = "/dataconnection/{id}?privileges={appendPrivileges}",
            BodyParameter = "item",
            CanPartialUpdate = true,
            ID = "9aabcb58-d323-474f-709a-c89d4791b62f",
            Public = true)]
        DataConnection Update(DataConnection item, Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Takes only the id, with no filter and no body, and returns nothing.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.DELETE, 
            URITemplate = "/dataconnection/{id}",
            ID = "e1d1685f-42b4-a26d-cafd-9a536b56a160",
            Public = true)]
        void Delete(Guid id);
    }

    /// <summary>
    /// listEntries defaults to true, while the other boolean query parameters in these interfaces
    /// default to false.
    /// </summary>
    public interface IDataConnection_DefaultResource
    {
        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/dataconnection?listentries={listEntries}",
            ID = "d9d45c2b-8e1a-a6b9-77d1-50f01ea6a603",
            Public = true)]
        DataConnection GetDefault(bool listEntries = true);
    }
    
    /// <summary>
    /// Mirrors ICustomPropertyDefinition_SelectionTableResource member for member. Each template
    /// uses dataconnection in place of custompropertydefinition, and the list members return
    /// DataConnection items.
    /// </summary>
    public interface IDataConnection_SelectionTableResource
    {
        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/selection/{id}/dataconnection?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
            ID = "4597efa0-9779-5166-fe0e-3d513f3e9b0d",
            Public = true)]
        List<DataConnection> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/selection/{id}/dataconnection/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
            ID = "99561fae-c10d-b753-ee54-04436cd8eefc",
            Public = true)]
        List<DataConnection> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/selection/{id}/dataconnection/count?filter={filter}",
            ID = "87865295-7672-92fa-9683-cc4b3c6d99b9",
            Public = true)]
        int GetCountBySelection(Guid id, string filter = null);

        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/selection/{id}/dataconnection/synthetic?filter={filter}&privileges={appendPrivileges}",
            ID = "3b93c5ed-c2d4-f1be-3b3d-c33add7f1c95",
            Public = true)]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

        /// <summary>
        /// As in the custom property definition interface, this table endpoint is the one member
        /// without the /selection/{id} prefix.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, 
            URITemplate = "/dataconnection/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}",
            BodyParameter = "tableDefinition",
            ID = "72919f49-02fd-555a-fdfd-463046aa37f7",
            Public = true)]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        [RESTMethod(Method = HTTPMethod.POST, 
            URITemplate = "/selection/{id}/dataconnection/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}",
            BodyParameter = "tableDefinition",
            ID = "5165c259-eed4-dd5f-a577-2a7c90e5bd00",
            Public = true)]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Takes no selection id, only a filter, and returns a Selection.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, 
            URITemplate = "/selection/dataconnection?filter={filter}",
            ID = "fa7fd8fa-c75f-9cd0-4670-fb2e0a5695a9",
            Public = true)]
        Selection CreateSelectionByType(string filter = null);
        
        [RESTMethod(Method = HTTPMethod.PUT, 
            URITemplate = "/selection/{id}/dataconnection/synthetic?filter={filter}",
            ID = "93bb3eea-f838-8e78-c345-fa35f6d1c0a0",
            BodyParameter = "item",
            Public = true)]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

        [RESTMethod(Method = HTTPMethod.DELETE, 
            URITemplate = "/selection/{id}/dataconnection?filter={filter}",
            ID = "467fdf52-72ed-b9bb-129a-674d40edd9d5",
            Public = true)]
        void DeleteBySelection(Guid id, string filter = null);
    }

    /// <summary>
    /// Reads deleted-entity records, with the endpoint flagged Public = false.
    /// </summary>
    public interface IDeletedEntityInfoResource
    {
        /// <summary>
        /// type and deletedFromDate have no defaults, so every caller must supply them. The other
        /// parameters are optional, and id defaults to default(System.Guid).
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/log?type={type}&deletedFromDate={deletedFromDate}&deletedByUser={deletedByUser}&skip={skip}&take={take}&id={id}",
            ID = "bf70c4fa-d142-46cd-a468-f2e0c27c3e32",
            Public = false)]
        List<DeletedEntityInfo> GetInfo(string type, DateTime deletedFromDate, string deletedByUser = null, int skip = 0, int take = 0, System.Guid id = default(System.Guid));
    }

    public interface IDownloadAppResource
    {
        /// <summary>
        /// Every value comes from the path: two Guid segments and a file name, with no query
        /// string. ResponseIsFile = true is set on this member alone in these interfaces.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/{id}/{exportTicketId}/{localFilename}",
            ResponseIsFile = true,
            ID = "c95fcd35-7d65-4746-8247-ac65e0caf578",
            Public = true)]
        FileDownloadInfo Download(Guid id, Guid exportTicketId, string localFilename);
    }

    /// <summary>
    /// A single GET on the relative template /{id}/get. The IEngineAppObject and
    /// IEngineDataConnection legacy interfaces use the same relative template.
    /// </summary>
    public interface IEngineAppInternal_LegacyResource
    {
        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/{id}/get",
            ID = "bcef3df3-f441-499a-8b64-5259c9c147c5",
            Public = false)]
        EngineAppInternal GetEngineAppInternal(Guid id);
    }

    public interface IEngineAppObject_LegacyResource
    {
        /// <summary>
        /// Publish and unpublish are PUTs with no BodyParameter, so the id in the path is the only
        /// input.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.PUT, 
            URITemplate = "/{id}/internal-publish",
            ID = "220c9db2-e140-4a71-840f-cc29cdd6a1a3",
            Public = false)]
        EngineAppObject EnginePublish(Guid id);

        [RESTMethod(Method = HTTPMethod.PUT, 
            URITemplate = "/{id}/internal-unpublish",
            ID = "9c0ed82e-ccfd-43fc-a89c-10921087a569",
            Public = false)]
        EngineAppObject EngineUnpublish(Guid id);

        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/{id}/get",
            ID = "2852bb77-77c1-4c74-ad4c-857951bc7521",
            Public = false)]
        EngineAppObject GetEngineAppObject(Guid id);

        /// <summary>
        /// filter has no default here, unlike most filters in these interfaces. The endpoint
        /// returns a list of Guids rather than objects.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/get?filter={filter}",
            ID = "c428441b-419f-4179-bb65-4b3359f627fd",
            Public = false)]
        List<Guid> GetEngineAppObjectIDs(string filter);

        /// <summary>
        /// The query key objectid binds the srcid parameter, while draftid comes from the path.
        /// There is no body.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, 
            URITemplate = "/{draftid}/draft?objectid={srcid}",
            ID = "8be36ced-a94f-4c46-bfc4-ab0971c3db0e",
            Public = false)]
        EngineAppObject LinkDraft(Guid draftid, Guid srcid);

        /// <summary>
        /// Reads by draft id from the /getdraft segment.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/{draftid}/getdraft",
            ID = "532b546a-4da1-4fd0-9113-52fce13e1732",
            Public = false)]
        EngineAppObject GetTarget(Guid draftid);

        /// <summary>
        /// The content hash is a string path segment next to the draft id, and the request has no
        /// body.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, 
            URITemplate = "/{draftid}/{contenthash}/commit",
            ID = "532b546f-4da1-4fd0-9113-52fce13e1732",
            Public = false)]
        EngineAppObject CommitDraft(Guid draftid, string contenthash);
    }


    public interface IEngineAppResource
    {
        /// <summary>
        /// Draws its inputs from three places: appChanges from the body, id from the path and
        /// sourceId from the query key sourceid.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, 
            URITemplate = "/{id}/copy?sourceid={sourceId}",
            BodyParameter = "appChanges",
            ID = "965272a0-cc0f-4bd3-93bc-e8c14d7e0c27",
            Public = false)]
        EngineAppBundle Copy(EngineAppBundleChange appChanges, Guid id, Guid sourceId);
    }

    /// <summary>
    /// Five GET variants under /{id}/open return an EngineAppBundle. The bare /open maps to
    /// OpenCondensed and /open/full maps to Open.
    /// </summary>
    public interface IEngineApp_LegacyResource
    {
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/{id}/open/export",
            ID = "51f6aaab-d4f5-430c-aca1-dd1d4c99fa79",
            Public = false)]
        EngineAppBundle OpenExport(Guid id);

        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/{id}/open/exportable",
            ID = "41a88a1f-3677-430e-84ce-d2fbfb091813",
            Public = false)]
        EngineAppBundle OpenExportable(Guid id);

        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/{id}/open/offlineaccess",
            ID = "4be5f84a-58a9-4b19-9206-33dfbdaa67b7",
            Public = false)]
        EngineAppBundle OpenOfflineAccess(Guid id);

        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/{id}/open/full",
            ID = "6f94eddb-1e91-4aa5-a75e-6c877c5352ca",
            Public = false)]
        EngineAppBundle Open(Guid id);

        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/{id}/open",
            ID = "374995b5-21e5-4b93-9740-f4d582e612b5",
            Public = false)]
        EngineAppBundle OpenCondensed(Guid id);

        /// <summary>
        /// The only member of this interface with a fixed path and no id. It returns
        /// EngineAppBundleAdded rather than EngineAppBundle.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, 
            URITemplate = "/create",
            BodyParameter = "bundle",
            ID = "e586c653-c21a-4009-bd7d-8d7fb8faa809",
            Public = false)]
        EngineAppBundleAdded Create(EngineAppBundle bundle);

        /// <summary>
        /// The query key allPrivileges binds the appendAllPrivileges parameter.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/list?allPrivileges={appendAllPrivileges}",
            ID = "fd754b35-d570-4461-a91f-fe930ef49e4d",
            Public = false)]
        List<EngineApp> List(bool appendAllPrivileges = false);

        [RESTMethod(Method = HTTPMethod.DELETE, 
            URITemplate = "/{id}/delete",
            ID = "092fbbd9-b9b7-483d-9b44-152186225cda",
            Public = false)]
        void DeleteApp(Guid id);

        /// <summary>
        /// Bulk and Replace share one signature: a change set in the body plus the id in the path.
        /// Only the path segment and the ID tell them apart.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, 
            URITemplate = "/{id}/bulk",
            BodyParameter = "appChanges",
            ID = "51293ecd-d96f-4255-9005-0aa6797ce28a",
            Public = false)]
        EngineAppBundle Bulk(EngineAppBundleChange appChanges, Guid id);

        /// <summary>
        /// Returns the same bundle type as the open variants, but its template sits outside the
        /// /open prefix.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/{id}/enginedatasegment",
            ID = "8558e3fc-3a40-4910-b1ec-748f6aaa1322",
            Public = false)]
        EngineAppBundle OpenWithOnlyAppDataSegment(Guid id);

        [RESTMethod(Method = HTTPMethod.POST, 
            URITemplate = "/{id}/replace",
            BodyParameter = "appChanges",
            ID = "3d02afa0-85d5-40bc-a25e-a39c416f46a1",
            Public = false)]
        EngineAppBundle Replace(EngineAppBundleChange appChanges, Guid id);
    }

    public interface IEngineContentLibrary_LegacyResource
    {

        /// <summary>
        /// The only member of this interface: a GET on /library with an optional privileges flag.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/library?privileges={appendPrivileges}",
            ID = "4b2d84af-f00a-420c-ba05-da968bd65cde",
            Public = false)]
        List<EngineContentLibrary> GetAllEngineContentLibraries(bool appendPrivileges = false);
    }

    public interface IEngineDataConnection_LegacyResource
    {
        /// <summary>
        /// Takes no parameters and returns the whole list.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/all",
            ID = "608af237-31e8-43e5-8d2c-6e27f42fae2d",
            Public = false)]
        List<EngineDataConnection> GetAllEngineDataConnections();

        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/{id}/get",
            ID = "4e6d0ac4-e5d1-4c25-8f2d-acfff004c7a5",
            Public = false)]
        EngineDataConnection GetEngineDataConnection(Guid id);

        /// <summary>
        /// Add and update both send the item in the body; update also takes the id from the path.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, 
            URITemplate = "/add",
            BodyParameter = "item",
            ID = "cfc45640-9590-4c51-a045-7160af9b3ed1",
            Public = false)]
        EngineDataConnection AddEngineDataConnection(EngineDataConnection item);

        [RESTMethod(Method = HTTPMethod.PUT, 
            URITemplate = "/{id}/update",
            BodyParameter = "item",
            ID = "6ee4f00a-0050-4d56-b64b-41224b3a12fb",
            Public = false)]
        EngineDataConnection UpdateEngineDataConnection(EngineDataConnection item, Guid id);

        /// <summary>
        /// This endpoint and EngineAllowCreate POST an item and return a bool. Neither takes an id.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, 
            URITemplate = "/allowtransientupdate",
            BodyParameter = "item",
            ID = "74f4e9e9-7bd1-4e3f-941c-45cf2c2cd7c9",
            Public = false)]
        bool EngineAllowUpdate(EngineDataConnection item);

        [RESTMethod(Method = HTTPMethod.POST, 
            URITemplate = "/allowtransientcreate",
            BodyParameter = "item",
            ID = "c3670df0-9db7-4581-bc2b-78b9661660b0",
            Public = false)]
        bool EngineAllowCreate(EngineDataConnection item);
    }

    public interface IEngineServiceResource
    {
        /// <summary>
        /// Takes no parameters. It is set Public = true, unlike the other engine interfaces.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, 
            URITemplate = "/local",
            ID = "00deba68-d1d0-467d-9ea9-e6126656de83",
            Public = true)]
        EngineService GetLocal();
    }
}
