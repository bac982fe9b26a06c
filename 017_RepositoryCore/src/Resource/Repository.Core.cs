/*
 * Declares REST contracts as C# interfaces: each method carries a RESTMethod attribute giving its
 * HTTP verb, URI template, optional body parameter, public flag and fixed ID. MimeType and Lock
 * each get a CRUD interface, a default-instance interface and a selection/table interface.
 * Separate interfaces cover change-notification subscriptions, load balancing, log archiving and
 * log export. In every method shown, each parameter appears either as a {placeholder} of the same
 * name in the template or as the BodyParameter, so renaming a parameter means renaming its
 * placeholder too.
 */
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource {

/// <summary>
/// Single-entity and list operations for MimeType; an implementation must keep these exact
/// parameter names, because the templates refer to them.
/// </summary>
public interface IMimeType_CrudResource  {
    /// <summary>
    /// The id is a path segment and appendPrivileges a query value, which is false when omitted.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.GET,
        URITemplate = "/mimetype/{id}?privileges={appendPrivileges}",
        Public = true,
        ID = "97c61982-fa92-11ba-13e2-2d0358132682"
    )]
    MimeType Get(Guid id, bool appendPrivileges = false);

    /// <summary>
    /// Shares its signature with GetAll below; only the extra "/full" path segment tells the two
    /// routes apart.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.GET,
        URITemplate = "/mimetype?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
        Public = true,
        ID = "0cbd1edc-46f5-ba05-1c7c-b0d3c5e76479"
    )]
    List<MimeType> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

    [RESTMethod(
        Method = HTTPMethod.GET,
        URITemplate = "/mimetype/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
        Public = true,
        ID = "1919c0c3-161c-0c68-46db-c432e26350e9"
    )]
    List<MimeType> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

    /// <summary>
    /// The count route takes only a filter, with no ordering or privileges flag.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.GET,
        URITemplate = "/mimetype/count?filter={filter}",
        Public = true,
        ID = "3b2241a1-e643-441e-d581-93ee1c69e11d"
    )]
    int GetCount(string filter = null);

    /// <summary>
    /// The item travels as the request body; the privileges flag stays in the query.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.POST,
        URITemplate = "/mimetype?privileges={appendPrivileges}",
        BodyParameter = "item",
        Public = true,
        ID = "dcce9c36-ab4f-b4f4-4f16-5c6c8a893c3c"
    )]
    MimeType Add(MimeType item, bool appendPrivileges = false);

    /// <summary>
    /// The same as Add, but the body is a list and a list comes back.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.POST,
        URITemplate = "/mimetype/many?privileges={appendPrivileges}",
        BodyParameter = "items",
        Public = true,
        ID = "240a6812-9831-581e-e424-05689c7a4c6c"
    )]
    List<MimeType> AddMany(List<MimeType> items, bool appendPrivileges = false);

    /// <summary>
    /// Returns only a bool for the given body item.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.POST,
        URITemplate = "/mimetype/previewcreateprivilege",
        BodyParameter = "item",
        Public = true,
        ID = "336fe9c3-0192-7fb1-9e01-80cd93d34008"
    )]
    bool PreviewCreatePrivilege(MimeType item);

    /// <summary>
    /// The default 4294967295 is 2^32 − 1, with every one of the low 32 bits set. It fits in a long
    /// but not an int, so the parameter is typed long.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.POST,
        URITemplate = "/mimetype/previewprivileges?privilegesFilter={privilegesFilter}",
        BodyParameter = "item",
        Public = true,
        ID = "5e2962d8-74bd-ab69-c251-afc06c2688f1"
    )]
    List<string> PreviewPrivileges(MimeType item, long privilegesFilter = 4294967295L);

    /// <summary>
    /// The id comes from the path while the body supplies the item, so the item's own fields and
    /// the path id are two separate inputs. CanPartialUpdate is set only on this route in this
    /// file.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.PUT,
        URITemplate = "/mimetype/{id}?privileges={appendPrivileges}",
        BodyParameter = "item",
        CanPartialUpdate = true,
        Public = true,
        ID = "ab81a008-1d66-db80-0064-a161fc35a559"
    )]
    MimeType Update(MimeType item, Guid id, bool appendPrivileges = false);

    /// <summary>
    /// Delete is a void DELETE on the same /mimetype/{id} path that GET and PUT use; only the verb
    /// separates the three routes.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.DELETE,
        URITemplate = "/mimetype/{id}",
        Public = true,
        ID = "ea630660-6127-cb27-9c92-f2a100464643"
    )]
    void Delete(Guid id);
}

/// <summary>
/// Returns a single default MimeType instance.
/// </summary>
public interface IMimeType_DefaultResource  {
    /// <summary>
    /// Uses the bare /mimetype path, as GetAllAsCondensed does, but with a listentries query key
    /// instead of filter, orderby and privileges. listEntries defaults to true.
    /// </summary>
    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/mimetype?listentries={listEntries}", Public = true, ID = "c601d1f0-cc13-f3b6-f597-1ad6a086249e")]
    MimeType GetDefault(bool listEntries = true);
}

/// <summary>
/// Mirrors the CRUD list and count routes but scopes them to a selection whose Guid sits under
/// /selection/{id}/mimetype. It also adds table, synthetic and selection-creation routes.
/// </summary>
public interface IMimeType_SelectionTableResource  {
    [RESTMethod(
        Method = HTTPMethod.GET,
        URITemplate = "/selection/{id}/mimetype?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
        Public = true,
        ID = "1c2321b6-311d-2f8b-c370-a71288264010"
    )]
    List<MimeType> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
    
    [RESTMethod(
        Method = HTTPMethod.GET,
        URITemplate = "/selection/{id}/mimetype/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
        Public = true,
        ID = "fd6f617c-b606-aaee-ac3c-18e011c17e0f"
    )]
    List<MimeType> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

    [RESTMethod(
        Method = HTTPMethod.GET,
        URITemplate = "/selection/{id}/mimetype/count?filter={filter}",
        Public = true,
        ID = "a53e34a4-034f-8233-fb19-7f99c6e48319"
    )]
    int GetCountBySelection(Guid id, string filter = null);

    /// <summary>
    /// Returns a SyntheticRootEntity for the selection. UpdateSelectionBySynthetic below writes one
    /// back to the same path with PUT.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.GET,
        URITemplate = "/selection/{id}/mimetype/synthetic?filter={filter}&privileges={appendPrivileges}",
        Public = true,
        ID = "a3ca15f7-43b9-1cb9-181d-54feeaa12a6f"
    )]
    SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

    /// <summary>
    /// Unlike the other routes in this interface, it has no selection id and sits under
    /// /mimetype/table. skip and take default to 0 and orderAscending to true. The column
    /// definition comes in the body.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.POST,
        URITemplate = "/mimetype/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}",
        BodyParameter = "tableDefinition",
        Public = true,
        ID = "a4f0b3c5-8f5c-226d-4e17-5c264fb6f4b2"
    )]
    Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

    /// <summary>
    /// Takes the same query options as CreateTable, plus the selection id in the path.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.POST,
        URITemplate = "/selection/{id}/mimetype/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}",
        BodyParameter = "tableDefinition",
        Public = true,
        ID = "7febc99e-4821-dd8d-d86b-3e6fc68c70b6"
    )]
    Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

    /// <summary>
    /// Creates a Selection from an optional filter, with no body.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.POST,
        URITemplate = "/selection/mimetype?filter={filter}",
        Public = true,
        ID = "b08afecc-ebb6-8633-eafc-43568dfe8cf2"
    )]
    Selection CreateSelectionByType(string filter = null);

    /// <summary>
    /// The synthetic entity comes in as the body, and the selection id and filter come from the
    /// route.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.PUT,
        URITemplate = "/selection/{id}/mimetype/synthetic?filter={filter}",
        BodyParameter = "item",
        Public = true,
        ID = "fab6fa2c-99e0-2e07-f752-618500e0a722"
    )]
    void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

    /// <summary>
    /// Deletion is scoped by both the selection id and an optional filter.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.DELETE,
        URITemplate = "/selection/{id}/mimetype?filter={filter}",
        Public = true,
        ID = "887d0746-ae4b-ddd9-51cf-450ef7dccfbc"
    )]
    void DeleteBySelection(Guid id, string filter = null);
}

/// <summary>
/// Holds only read routes plus a privileges preview for Lock. It declares no Add, Update or Delete,
/// unlike the MimeType CRUD interface.
/// </summary>
public interface ILock_CrudResource  {
    [RESTMethod(
        Method = HTTPMethod.GET,
        URITemplate = "/lock/{id}?privileges={appendPrivileges}",
        Public = true,
        ID = "b67e71b2-e09a-d9f9-0092-1a7c18b50c4b"
    )]
    Lock Get(Guid id, bool appendPrivileges = false);

    [RESTMethod(
        Method = HTTPMethod.GET,
        URITemplate = "/lock?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
        Public = true,
        ID = "f3dde246-5d69-3e0b-4ce2-b9c12482f051"
    )]
    List<Lock> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

    [RESTMethod(
        Method = HTTPMethod.GET,
        URITemplate = "/lock/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
        Public = true,
        ID = "15567370-7b04-7497-8a6f-0898e7100c35"
    )]
    List<Lock> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

    [RESTMethod(
        Method = HTTPMethod.GET,
        URITemplate = "/lock/count?filter={filter}",
        Public = true,
        ID = "58b63c46-178e-dbee-1397-46ddd05f4b32"
    )]
    int GetCount(string filter = null);

    /// <summary>
    /// Uses the same long default as the MimeType preview, 2^32 − 1.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.POST,
        URITemplate = "/lock/previewprivileges?privilegesFilter={privilegesFilter}",
        BodyParameter = "item",
        Public = true,
        ID = "0d0df6b8-fa45-15cd-dd68-098b9038db38"
    )]
    List<string> PreviewPrivileges(Lock item, long privilegesFilter = 4294967295L);
}

/// <summary>
/// Works like the MimeType default route, keyed on /lock with listEntries defaulting to true.
/// </summary>
public interface ILock_DefaultResource  {
    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/lock?listentries={listEntries}", Public = true, ID = "37fd77ff-363c-d10e-2b2f-f73ef056c6ad")]
    Lock GetDefault(bool listEntries = true);
}

/// <summary>
/// Has the same selection, table and creation routes as the MimeType version, but declares no
/// synthetic update or selection delete.
/// </summary>
public interface ILock_SelectionTableResource  {
    [RESTMethod(
        Method = HTTPMethod.GET,
        URITemplate = "/selection/{id}/lock?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
        Public = true,
        ID = "2c33d5ff-fdc2-8ce4-041f-dc9e4065faff"
    )]
    List<Lock> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
    
    [RESTMethod(
        Method = HTTPMethod.GET,
        URITemplate = "/selection/{id}/lock/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
        Public = true,
        ID = "09194d64-72ff-b26b-27c2-133db81c2663"
    )]
    List<Lock> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

    [RESTMethod(
        Method = HTTPMethod.GET,
        URITemplate = "/selection/{id}/lock/count?filter={filter}",
        Public = true,
        ID = "3a5ed0ef-8c54-8679-178a-cce1bda6c36c"
    )]
    int GetCountBySelection(Guid id, string filter = null);

    [RESTMethod(
        Method = HTTPMethod.GET,
        URITemplate = "/selection/{id}/lock/synthetic?filter={filter}&privileges={appendPrivileges}",
        Public = true,
        ID = "d635158d-8e5a-bc1a-b650-6729a57ab1b6"
    )]
    SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

    /// <summary>
    /// Like the MimeType table route, it carries no selection id.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.POST,
        URITemplate = "/lock/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}",
        BodyParameter = "tableDefinition",
        Public = true,
        ID = "433f44da-1cf4-45c7-5f73-b876eefa7f7c"
    )]
    Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

    [RESTMethod(
        Method = HTTPMethod.POST,
        URITemplate = "/selection/{id}/lock/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}",
        BodyParameter = "tableDefinition",
        Public = true,
        ID = "a409f9e4-8003-7fd5-ed64-629ef70213d7"
    )]
    Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

    [RESTMethod(
        Method = HTTPMethod.POST,
        URITemplate = "/selection/lock?filter={filter}",
        Public = true,
        ID = "1f7ae0f5-94be-b9cb-d616-0c5a214e0546"
    )]
    Selection CreateSelectionByType(string filter = null);
}

/// <summary>
/// Manages change subscriptions and change queries. Its templates begin with "?" or "/" and carry
/// no entity segment, unlike the entity interfaces.
/// </summary>
public interface INotificationResource  {
    /// <summary>
    /// The callback uri travels as the body, not in the query. id defaults to Guid.Empty,
    /// changeType to ChangeType.Undefined, and propertyName to an empty string rather than null.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.POST,
        URITemplate = "?name={typename}&id={id}&filter={filter}&condition={condition}&changetype={changeType}&propertyName={propertyName}",
        BodyParameter = "uri",
        Public = true,
        ID = "6518eb87-80ce-4627-910b-5e42d191a20c"
    )]
    Guid AddChangeSubscription(string uri, string typename, Guid id = default, string filter = null, string condition = null, ChangeType changeType = ChangeType.Undefined, string propertyName = "");

    /// <summary>
    /// Adds a clientid query value to the plain subscription. It is marked Public = false, as
    /// GetChangeSubscription and GetChangeSubscriptions are.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.POST,
        URITemplate = "/extended?name={typename}&id={id}&filter={filter}&condition={condition}&changetype={changeType}&propertyName={propertyName}&clientid={clientid}",
        BodyParameter = "uri",
        Public = false,
        ID = "4d58766b-bdaf-4dc8-b2d8-6c8c1740c205"
    )]
    Guid AddChangeSubscriptionExtended(string uri, string typename, Guid id = default, string filter = null, string condition = null, ChangeType changeType = ChangeType.Undefined, string propertyName = "", Guid clientid = default);

    /// <summary>
    /// Removes a subscription by the Guid handle that AddChangeSubscription returns. The handle is
    /// passed in the query, not the path.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.DELETE,
        URITemplate = "?handle={handle}",
        Public = true,
        ID = "b8f06aaf-68b8-4f81-9519-030eacd38db6"
    )]
    void RemoveChangeSubscription(Guid handle);

    [RESTMethod(
        Method = HTTPMethod.GET,
        URITemplate = "/{handle}",
        Public = false,
        ID = "7497fa29-454a-4644-ad1a-a3a7ae7bc218"
    )]
    ChangeNotificationRegistration GetChangeSubscription(Guid handle);

    /// <summary>
    /// Lists the registrations for a client id, the same value AddChangeSubscriptionExtended
    /// accepts.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.GET,
        URITemplate = "/client/{clientid}",
        Public = false,
        ID = "24891564-cc7c-4128-b994-b0a9ef6a0089"
    )]
    List<ChangeNotificationRegistration> GetChangeSubscriptions(Guid clientid);

    /// <summary>
    /// since is a DateTime in the query, and types is a single string rather than a list.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.GET,
        URITemplate = "/changes?since={since}&types={types}",
        Public = true,
        ID = "a6720847-1788-4ecc-ace4-250a4445d603"
    )]
    List<ChangesSinceOutput> GetChangesSince(DateTime since, string types);

    /// <summary>
    /// A non-public variant that takes typeFilters instead of types and uses the /changes/full
    /// path.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.GET,
        URITemplate = "/changes/full?since={since}&typeFilters={typeFilters}",
        Public = false,
        ID = "237348a3-4131-40a8-97f8-d633d99b0d98"
    )]
    List<ChangesSinceOutput> GetChangesSinceFull(DateTime since, string typeFilters);

    /// <summary>
    /// Registers a message-queue subscription from a body object and returns a Guid.
    /// TouchMqChangeSubscription, RemoveMqChangeSubscription and GetMqChangeSubscription then take
    /// that Guid as their id.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.POST,
        URITemplate = "/mq",
        BodyParameter = "registration",
        Public = false,
        ID = "02951ee8-d142-45b9-9be4-24a8752eda81"
    )]
    Guid AddMqChangeSubscription(MqChangeNotificationRegistration registration);

    /// <summary>
    /// POST, DELETE and GET all use /mq/{id}, and only the verb separates them. This one returns a
    /// bool.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.POST,
        URITemplate = "/mq/{id}",
        Public = false,
        ID = "fddee6db-a3bd-4af9-b782-a0940ae186cb"
    )]
    bool TouchMqChangeSubscription(Guid id);

    [RESTMethod(
        Method = HTTPMethod.DELETE,
        URITemplate = "/mq/{id}",
        Public = false,
        ID = "057152d0-0696-44ba-b582-5374c5efc55d"
    )]
    void RemoveMqChangeSubscription(Guid id);

    [RESTMethod(
        Method = HTTPMethod.GET,
        URITemplate = "/mq/{id}",
        Public = false,
        ID = "f0ba798e-5391-4b6d-ad35-88ffe7c5456e"
    )]
    MqChangeNotificationRegistration GetMqChangeSubscription(Guid id);

    /// <summary>
    /// The literal "service" segment plus a string name distinguish this route from /mq/{id}.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.GET,
        URITemplate = "/mq/service/{serviceName}",
        Public = false,
        ID = "12c7d36f-8fc4-41e3-a4d0-3e6d078d52b4"
    )]
    List<MqChangeNotificationRegistration> GetMqChangeSubscriptionsForService(string serviceName);

    /// <summary>
    /// Has the same shape as the service lookup, with a literal "entitytype" segment and a string
    /// name.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.GET,
        URITemplate = "/mq/entitytype/{entityTypeName}",
        Public = false,
        ID = "484f9d48-dba2-45b3-accf-804f0ea3112f"
    )]
    List<MqChangeNotificationRegistration> GetMqChangeSubscriptionsForEntityType(string entityTypeName);    
}

/// <summary>
/// All three routes take the same LoadBalancingRequest body. They differ only in path and in result
/// type.
/// </summary>
public interface ILoadBalancingResource  {
    [RESTMethod(
        Method = HTTPMethod.POST,
        URITemplate = "/validengines",
        BodyParameter = "request",
        Public = true,
        ID = "1eb0ec57-306c-4aa1-b256-4cdac6d6e6ec"
    )]
    LoadBalancingResult ValidEngines(LoadBalancingRequest request);

    [RESTMethod(
        Method = HTTPMethod.POST,
        URITemplate = "/validnodes",
        BodyParameter = "request",
        Public = true,
        ID = "cdb0e5b5-cc95-4605-8798-fdabdd6c6f6f"
    )]
    LoadBalancingNodesResult ValidNodes(LoadBalancingRequest request);

    /// <summary>
    /// Adds an "/extended" segment to the /validnodes path and returns LoadBalancingResultExtended.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.POST,
        URITemplate = "/validnodes/extended",
        BodyParameter = "request",
        Public = true,
        ID = "bab6664b-0b78-4898-aa1d-8124d7bd64d6"
    )]
    LoadBalancingResultExtended ValidNodesExtended(LoadBalancingRequest request);
}

/// <summary>
/// Has the default-instance shape of the MimeType and Lock defaults, but is marked Public = false.
/// </summary>
public interface IMqChangeNotificationRegistration_DefaultResource  {
    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/mqchangenotificationregistration?listentries={listEntries}", Public = false, ID = "6e6ae707-955b-df3b-195b-14149497e66a")]
    MqChangeNotificationRegistration GetDefault(bool listEntries = true);
}

public interface ILogArchivingResource  {
    /// <summary>
    /// The file string is the body and the subfolder comes from the path. It returns a Guid.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.POST,
        URITemplate = "/archive/{logrootsubfolder}",
        BodyParameter = "file",
        Public = true,
        ID = "8616dd73-66af-4d7b-a612-f78d2a1514ae"
    )]
    Guid ArchiveLogFile(string file, string logrootsubfolder);

    /// <summary>
    /// The literal "folder" segment separates this route from ArchiveLogFile. It returns an
    /// ArchivedLog instead of a Guid.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.POST,
        URITemplate = "/archive/folder/{logfolder}",
        BodyParameter = "file",
        Public = true,
        ID = "5dc8410c-7ba3-41f9-9bd8-8d0cad4f9500"
    )]
    ArchivedLog ArchiveLog(string file, string logfolder);

    /// <summary>
    /// Takes a list of file strings in the body and returns nothing.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.POST,
        URITemplate = "/rolled/{logrootsubfolder}",
        BodyParameter = "files", 
        Public = true,
        ID = "5d0db330-b85e-4596-9f5e-c2cd35e0bbdd"
    )]
    void AddRolledLogfiles(List<string> files, string logrootsubfolder);
}
/// <summary>
/// Declares a single non-public GET route for exporting server logs.
/// </summary>
public interface ILogExportResource  {
    /// <summary>
    /// Every parameter is optional. Omitted start and end become default(DateTime), which is
    /// DateTime.MinValue, and the result is a plain string.
    /// </summary>
    [RESTMethod(
        Method = HTTPMethod.GET,
        URITemplate = "?caseNumber={caseNumber}&start={start}&end={end}&options={options}",
        Public = false,
        ID = "3266baf1-3d80-4ecf-922e-7365d244cfff"
    )]
    string ExportServerLogs(string caseNumber = null, DateTime start = default, DateTime end = default, string options = null);
}
}
