using Repository;
using Repository.Core;
using Repository.Core.Resource;
using Repository.Domain;
using Repository.Domain.Model;
using Autofac;
using Newtonsoft.Json;
using Garvovex.RulesEngine;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.Logging;
using System;
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Resources;
using System.Runtime.Caching;
using System.Security;
using System.Security.AccessControl;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Timers;

namespace Repository.Core.Resource
{
    /// <summary>
    /// IExecutionSession_CrudResource REST resource
    /// </summary>
    public interface IExecutionSession_CrudResource
    {
        /// <summary>
        /// Gets an ExecutionSession item based on the provided identifier.
        /// </summary>
        /// <param name="id">The identifier of the ExecutionSession item to retrieve.</param>
        /// <param name="appendPrivileges">Flag for appending privileges.</param>
        /// <returns>An ExecutionSession item.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.GET, URITemplate = "/executionsession/{id}?privileges={appendPrivileges}", Public = true, ID = "81579295-1be9-b28f-b97b-e799419225b2")]
        global::Repository.Domain.Model.ExecutionSession Get(System.Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Gets a collection of ExecutionSession items based on the provided filter.
        /// </summary>
        /// <param name="filter">The filter to use to retrieve selected items.</param>
        /// <param name="orderBy">The order by clause to use to retrieve selected items.</param>
        /// <param name="appendPrivileges">Flag for appending privileges.</param>
        /// <returns>Collection of ExecutionSession items.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.GET, URITemplate = "/executionsession?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "f0a25684-4ac6-9578-1b0c-3085f9febf35")]
        List<global::Repository.Domain.Model.ExecutionSession> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Gets a collection of ExecutionSession items based on the provided filter.
        /// </summary>
        /// <param name="filter">The filter to use to retrieve selected items.</param>
        /// <param name="orderBy">The order by clause to use to retrieve selected items.</param>
        /// <param name="appendPrivileges">Flag for appending privileges.</param>
        /// <returns>Collection of ExecutionSession items.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.GET, URITemplate = "/executionsession/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "111a17e2-9e0c-a180-9edb-be52f532b8d2")]
        List<global::Repository.Domain.Model.ExecutionSession> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Gets a count of ExecutionSession items based on the provided filter.
        /// </summary>
        /// <param name="filter">The filter to use to retrieve selected items.</param>
        /// <returns>A count of ExecutionSession items.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.GET, URITemplate = "/executionsession/count?filter={filter}", Public = true, ID = "0b653b28-b664-15a6-d081-8d5e85e65327")]
        int GetCount(string filter = null);

        /// <summary>
        /// Create a new ExecutionSession based on item provided.
        /// </summary>
        /// <param name="item">The provided ExecutionSession item to use during creation.</param>
        /// <param name="appendPrivileges">Flag for appending privileges.</param>
        /// <returns>The newly created ExecutionSession item.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.POST, URITemplate = "/executionsession?privileges={appendPrivileges}", BodyParameter = "item", Public = true, ID = "2b2e8cfd-f457-3154-53ac-13363aff1230")]
        global::Repository.Domain.Model.ExecutionSession Add(global::Repository.Domain.Model.ExecutionSession item, bool appendPrivileges = false);

        /// <summary>
        /// Create a collection of new ExecutionSession based on the items provided.
        /// </summary>
        /// <param name="items">The provided collection of ExecutionSession items to use during creation.</param>
        /// <param name="appendPrivileges">Flag for appending privileges.</param>
        /// <returns>The newly created ExecutionSession items.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.POST, URITemplate = "/executionsession/many?privileges={appendPrivileges}", BodyParameter = "items", Public = true, ID = "42e3983a-63c4-85ed-193a-eccaf3615804")]
        List<global::Repository.Domain.Model.ExecutionSession> AddMany(List<global::Repository.Domain.Model.ExecutionSession> items, bool appendPrivileges = false);

        /// <summary>
        /// Evaluates create privilege based on provided ExecutionSession entity state.
        /// </summary>
        /// <param name="item">The provided ExecutionSession entity state to use in the evaluation.</param>
        /// <returns>The result of evaluating the create privilege.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.POST, URITemplate = "/executionsession/previewcreateprivilege", BodyParameter = "item", Public = true, ID = "225e0d38-fa5f-508b-8c71-bb0f1b63400e")]
        bool PreviewCreatePrivilege(global::Repository.Domain.Model.ExecutionSession item);

        /// <summary>
        /// Evaluates privileges based on provided ExecutionSession entity state.
        /// </summary>
        /// <param name="item">The provided ExecutionSession entity state to use in the evaluation.</param>
        /// <param name="privilegesFilter">The filter to use to retrieve privileges.</param>
        /// <returns>The result of evaluating the privileges for each ExecutionSession item.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.POST, URITemplate = "/executionsession/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "d1b4d840-c2b6-afa8-b97e-ebee5f420499")]
        List<string> PreviewPrivileges(global::Repository.Domain.Model.ExecutionSession item, long privilegesFilter = 4294967295);

        /// <summary>
        /// Updates an ExecutionSession item based on the provided identifier.
        /// </summary>
        /// <param name="item">The ExecutionSession item with updated properties.</param>
        /// <param name="id">The identifier of the ExecutionSession item to update.</param>
        /// <param name="appendPrivileges">Flag for appending privileges.</param>
        /// <returns>The updated ExecutionSession item.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.PUT, URITemplate = "/executionsession/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "9dfa6e6c-f459-6b44-75f6-802756be96a8")]
        global::Repository.Domain.Model.ExecutionSession Update(global::Repository.Domain.Model.ExecutionSession item, System.Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Deletes the provided ExecutionSession item.
        /// </summary>
        /// <param name="id">The identifier for the ExecutionSession item to delete.</param>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.DELETE, URITemplate = "/executionsession/{id}", Public = true, ID = "e178fb4c-fec6-0799-5799-b687e598afcc")]
        void Delete(System.Guid id);
    }
}
