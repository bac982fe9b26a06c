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
    /// IExtension_CrudResource REST resource
    /// </summary>
    public interface IExtension_CrudResource
    {
        /// <summary>
        /// Gets an Extension item based on the provided identifier.
        /// </summary>
        /// <param name="id">The identifier of the Extension item to retrieve.</param>
        /// <param name="appendPrivileges">Flag for appending privileges.</param>
        /// <returns>An Extension item.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.GET, URITemplate = "/extension/{id}?privileges={appendPrivileges}", Public = true, ID = "13aec732-06c0-906c-2465-44528a23c8ce")]
        global::Repository.Domain.Model.Extension Get(System.Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Gets a collection of Extension items based on the provided filter.
        /// </summary>
        /// <param name="filter">The filter to use to retrieve selected items.</param>
        /// <param name="orderBy">The order by clause to use to retrieve selected items.</param>
        /// <param name="appendPrivileges">Flag for appending privileges.</param>
        /// <returns>Collection of Extension items.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.GET, URITemplate = "/extension?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "b0583e0a-ea6e-2ba2-041f-b19ef20e50ef")]
        List<global::Repository.Domain.Model.Extension> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Gets a collection of Extension items based on the provided filter.
        /// </summary>
        /// <param name="filter">The filter to use to retrieve selected items.</param>
        /// <param name="orderBy">The order by clause to use to retrieve selected items.</param>
        /// <param name="appendPrivileges">Flag for appending privileges.</param>
        /// <returns>Collection of Extension items.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.GET, URITemplate = "/extension/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "d9f2ec27-1f72-0722-1b6b-9f32d6a59892")]
        List<global::Repository.Domain.Model.Extension> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Gets a count of Extension items based on the provided filter.
        /// </summary>
        /// <param name="filter">The filter to use to retrieve selected items.</param>
        /// <returns>A count of Extension items.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.GET, URITemplate = "/extension/count?filter={filter}", Public = true, ID = "cb5b8079-27d4-8b7b-f1e2-3c7ef0ab58fc")]
        int GetCount(string filter = null);

        /// <summary>
        /// Create a new Extension based on item provided.
        /// </summary>
        /// <param name="item">The provided Extension item to use during creation.</param>
        /// <param name="appendPrivileges">Flag for appending privileges.</param>
        /// <returns>The newly created Extension item.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.POST, URITemplate = "/extension?privileges={appendPrivileges}", BodyParameter = "item", Public = true, ID = "2f51f4a9-bac1-f334-ee7d-aeff325d7643")]
        global::Repository.Domain.Model.Extension Add(global::Repository.Domain.Model.Extension item, bool appendPrivileges = false);

        /// <summary>
        /// Create a collection of new Extension based on the items provided.
        /// </summary>
        /// <param name="items">The provided collection of Extension items to use during creation.</param>
        /// <param name="appendPrivileges">Flag for appending privileges.</param>
        /// <returns>The newly created Extension items.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.POST, URITemplate = "/extension/many?privileges={appendPrivileges}", BodyParameter = "items", Public = true, ID = "9eaf9471-da9f-678e-ac79-4918c5fca41f")]
        List<global::Repository.Domain.Model.Extension> AddMany(List<global::Repository.Domain.Model.Extension> items, bool appendPrivileges = false);

        /// <summary>
        /// Evaluates create privilege based on provided Extension entity state.
        /// </summary>
        /// <param name="item">The provided Extension entity state to use in the evaluation.</param>
        /// <returns>The result of evaluating the create privilege.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.POST, URITemplate = "/extension/previewcreateprivilege", BodyParameter = "item", Public = true, ID = "58b229e4-b17f-e920-a89a-44fd8c82527b")]
        bool PreviewCreatePrivilege(global::Repository.Domain.Model.Extension item);

        /// <summary>
        /// Evaluates privileges based on provided Extension entity state.
        /// </summary>
        /// <param name="item">The provided Extension entity state to use in the evaluation.</param>
        /// <param name="privilegesFilter">The filter to use to retrieve privileges.</param>
        /// <returns>The result of evaluating the privileges for each Extension item.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.POST, URITemplate = "/extension/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "23ffb5a5-c087-e474-2c12-de2034acc8d9")]
        List<string> PreviewPrivileges(global::Repository.Domain.Model.Extension item, long privilegesFilter = 4294967295);

        /// <summary>
        /// Updates an Extension item based on the provided identifier.
        /// </summary>
        /// <param name="item">The Extension item with updated properties.</param>
        /// <param name="id">The identifier of the Extension item to update.</param>
        /// <param name="appendPrivileges">Flag for appending privileges.</param>
        /// <returns>The updated Extension item.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.PUT, URITemplate = "/extension/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "7d9a0f1d-ab40-bc59-b545-56b22e99352f")]
        global::Repository.Domain.Model.Extension Update(global::Repository.Domain.Model.Extension item, System.Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Deletes the provided Extension item.
        /// </summary>
        /// <param name="id">The identifier for the Extension item to delete.</param>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.DELETE, URITemplate = "/extension/{id}", Public = true, ID = "91b17c27-4fe4-8f32-f13c-490106169a16")]
        void Delete(System.Guid id);
    }
}
