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
using System.Linq;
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
    /// IExtension_SelectionTableResource REST resource
    /// </summary>
    public interface IExtension_SelectionTableResource
    {
        /// <summary>
        /// Gets a collection of Extension items based on the provided filter.
        /// </summary>
        /// <param name="filter">The filter to use to retrieve selected items.</param>
        /// <param name="orderBy">The order by clause to use to retrieve selected items.</param>
        /// <param name="appendPrivileges">Flag for appending privileges.</param>
        /// <returns>Collection of Extension items.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.GET, URITemplate = "/selection/{id}/extension?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "2efc6b5a-94e6-c516-9a75-6833be92cc20")]
        List<global::Repository.Domain.Model.Extension> GetAllAsCondensedBySelection(System.Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Gets a collection of Extension items based on the provided filter.
        /// </summary>
        /// <param name="filter">The filter to use to retrieve selected items.</param>
        /// <param name="orderBy">The order by clause to use to retrieve selected items.</param>
        /// <param name="appendPrivileges">Flag for appending privileges.</param>
        /// <returns>Collection of Extension items.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.GET, URITemplate = "/selection/{id}/extension/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "c493e2b5-72cc-269b-07e8-cece707690d0")]
        List<global::Repository.Domain.Model.Extension> GetAllBySelection(System.Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Gets a count of Extension items based on the provided filter.
        /// </summary>
        /// <param name="filter">The filter to use to retrieve selected items.</param>
        /// <returns>A count of Extension items.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.GET, URITemplate = "/selection/{id}/extension/count?filter={filter}", Public = true, ID = "604e0fd8-f34a-ea7d-1f56-4a078b050caf")]
        int GetCountBySelection(System.Guid id, string filter = null);

        /// <summary>
        /// Gets a synthetic entity of Extension items based on the provided filter.
        /// </summary>
        /// <param name="filter">The filter to use to retrieve selected items used in the table definition.</param>
        /// <param name="appendPrivileges">Flag for appending privileges.</param>
        /// <returns>A synthetic entity of Extension items.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.GET, URITemplate = "/selection/{id}/extension/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "bff4c960-1b45-fa3e-f42f-73b2a2ae917e")]
        global::Repository.Domain.Model.SyntheticRootEntity GetSyntheticBySelection(System.Guid id, string filter = null, bool appendPrivileges = false);

        /// <summary>
        /// Create a table from a definition.
        /// </summary>
        /// <param name="tableDefinition">The table definition.</param>
        /// <param name="filter">The filter to use to retrieve selected items used in the table definition.</param>
        /// <param name="skip">The number of rows to skip while retrieving selected items used in the table definition.</param>
        /// <param name="take">The maximum number of rows to retrieve while retrieving selected items used in the table definition.</param>
        /// <param name="sortColumn">Specifies the column to order the rows by while retrieving selected items used in the table definition.</param>
        /// <param name="orderAscending">True to sort rows in ascending order, false to sort rows in descending order while retrieving selected items used in the table definition.</param>
        /// <returns>A new table using the provided definition.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.POST, URITemplate = "/extension/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "166e196c-9067-a62f-eb06-3e3b22f7bbb2")]
        global::Repository.Domain.Model.Table CreateTable(global::Repository.Domain.Model.TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Create a table from a definition.
        /// </summary>
        /// <param name="tableDefinition">The table definition.</param>
        /// <param name="filter">The filter to use to retrieve selected items used in the table definition.</param>
        /// <param name="skip">The number of rows to skip while retrieving selected items used in the table definition.</param>
        /// <param name="take">The maximum number of rows to retrieve while retrieving selected items used in the table definition.</param>
        /// <param name="sortColumn">Specifies the column to order the rows by while retrieving selected items used in the table definition.</param>
        /// <param name="orderAscending">True to sort rows in ascending order, false to sort rows in descending order while retrieving selected items used in the table definition.</param>
        /// <returns>A new table using the provided definition.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.POST, URITemplate = "/selection/{id}/extension/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "578cd150-3bcb-76d6-8d85-6491b32d6ab5")]
        global::Repository.Domain.Model.Table CreateTableBySelection(global::Repository.Domain.Model.TableDefinition tableDefinition, System.Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Create a selection of type Extension based on filter criteria.
        /// </summary>
        /// <param name="filter">The filter to use to retrieve selected items used in the table definition.</param>
        /// <returns>Selection of type Extension.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.POST, URITemplate = "/selection/extension?filter={filter}", Public = true, ID = "bcd9675b-41e3-c214-cddb-4865f4609c75")]
        global::Repository.Domain.Model.Selection CreateSelectionByType(string filter = null);

        /// <summary>
        /// Updates the selected Extension items to match the provided synthetic domain entity state.
        /// </summary>
        /// <param name="item">The provided domain entity synthetic state.</param>
        /// <param name="filter">The filter to use to retrieve selected items used in the table definition.</param>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.PUT, URITemplate = "/selection/{id}/extension/synthetic?filter={filter}", BodyParameter = "item", Public = true, ID = "7c69851f-c285-5cd9-f5a2-e5ffa2c3a10a")]
        void UpdateSelectionBySynthetic(global::Repository.Domain.Model.SyntheticRootEntity item, System.Guid id, string filter = null);

        /// <summary>
        /// Deletes the selected Extension items.
        /// </summary>
        /// <param name="filter">The filter to use to retrieve selected items used in the table definition.</param>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.DELETE, URITemplate = "/selection/{id}/extension?filter={filter}", Public = true, ID = "4c2c04c2-52f5-b3e3-0875-220d3e557a6f")]
        void DeleteBySelection(System.Guid id, string filter = null);
    }
}
