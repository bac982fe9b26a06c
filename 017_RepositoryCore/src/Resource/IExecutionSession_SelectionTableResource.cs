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
    /// IExecutionSession_SelectionTableResource REST resource
    /// </summary>
    public interface IExecutionSession_SelectionTableResource
    {
        /// <summary>
        /// Gets a collection of ExecutionSession items based on the provided filter.
        /// </summary>
        /// <param name="filter">The filter to use to retrieve selected items.</param>
        /// <param name="orderBy">The order by clause to use to retrieve selected items.</param>
        /// <param name="appendPrivileges">Flag for appending privileges.</param>
        /// <returns>Collection of ExecutionSession items.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.GET, URITemplate = "/selection/{id}/executionsession?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "97b4c6f4-4ad8-1516-b3eb-45cf6359c6a5")]
        List<global::Repository.Domain.Model.ExecutionSession> GetAllAsCondensedBySelection(System.Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Gets a collection of ExecutionSession items based on the provided filter.
        /// </summary>
        /// <param name="filter">The filter to use to retrieve selected items.</param>
        /// <param name="orderBy">The order by clause to use to retrieve selected items.</param>
        /// <param name="appendPrivileges">Flag for appending privileges.</param>
        /// <returns>Collection of ExecutionSession items.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.GET, URITemplate = "/selection/{id}/executionsession/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "5687cd4b-bf05-0dfe-9afc-0240a194c8f1")]
        List<global::Repository.Domain.Model.ExecutionSession> GetAllBySelection(System.Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Gets a count of ExecutionSession items based on the provided filter.
        /// </summary>
        /// <param name="filter">The filter to use to retrieve selected items.</param>
        /// <returns>A count of ExecutionSession items.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.GET, URITemplate = "/selection/{id}/executionsession/count?filter={filter}", Public = true, ID = "7aa6c3e9-3184-9d7e-24cb-ad8702e193d9")]
        int GetCountBySelection(System.Guid id, string filter = null);

        /// <summary>
        /// Gets a synthetic entity of ExecutionSession items based on the provided filter.
        /// </summary>
        /// <param name="filter">The filter to use to retrieve selected items used in the table definition.</param>
        /// <param name="appendPrivileges">Flag for appending privileges.</param>
        /// <returns>A synthetic entity of ExecutionSession items.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.GET, URITemplate = "/selection/{id}/executionsession/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "1c00b3d1-d95f-bafa-d37b-4395caef9117")]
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
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.POST, URITemplate = "/executionsession/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "853e4dca-96a6-8b0e-092c-b3c92900387f")]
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
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.POST, URITemplate = "/selection/{id}/executionsession/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "2f60bca3-50be-7ceb-7fc5-01afc792f9f9")]
        global::Repository.Domain.Model.Table CreateTableBySelection(global::Repository.Domain.Model.TableDefinition tableDefinition, System.Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Create a selection of type ExecutionSession based on filter criteria.
        /// </summary>
        /// <param name="filter">The filter to use to retrieve selected items used in the table definition.</param>
        /// <returns>Selection of type ExecutionSession.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.POST, URITemplate = "/selection/executionsession?filter={filter}", Public = true, ID = "e0d8ebba-720b-626c-5791-67a643920e17")]
        global::Repository.Domain.Model.Selection CreateSelectionByType(string filter = null);

        /// <summary>
        /// Updates the selected ExecutionSession items to match the provided synthetic domain entity state.
        /// </summary>
        /// <param name="item">The provided domain entity synthetic state.</param>
        /// <param name="filter">The filter to use to retrieve selected items used in the table definition.</param>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.PUT, URITemplate = "/selection/{id}/executionsession/synthetic?filter={filter}", BodyParameter = "item", Public = true, ID = "3b48435d-b61c-195a-aa39-819d478ef50f")]
        void UpdateSelectionBySynthetic(global::Repository.Domain.Model.SyntheticRootEntity item, System.Guid id, string filter = null);

        /// <summary>
        /// Deletes the selected ExecutionSession items.
        /// </summary>
        /// <param name="filter">The filter to use to retrieve selected items used in the table definition.</param>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.DELETE, URITemplate = "/selection/{id}/executionsession?filter={filter}", Public = true, ID = "f000ebe5-b227-fde5-16ab-53879d26790c")]
        void DeleteBySelection(System.Guid id, string filter = null);
    }
}
