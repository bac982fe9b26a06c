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
    /// IExecutionResult_SelectionTableResource REST resource
    /// </summary>
    public interface IExecutionResult_SelectionTableResource
    {
        /// <summary>
        /// Gets a collection of ExecutionResult items based on the provided filter.
        /// </summary>
        /// <param name="filter">The filter to use to retrieve selected items.</param>
        /// <param name="orderBy">The order by clause to use to retrieve selected items.</param>
        /// <param name="appendPrivileges">Flag for appending privileges.</param>
        /// <returns>Collection of ExecutionResult items.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.GET, URITemplate = "/selection/{id}/executionresult?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "896152bc-26ea-5a33-fa99-297fd913847f")]
        List<global::Repository.Domain.Model.ExecutionResult> GetAllAsCondensedBySelection(System.Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Gets a collection of ExecutionResult items based on the provided filter.
        /// </summary>
        /// <param name="filter">The filter to use to retrieve selected items.</param>
        /// <param name="orderBy">The order by clause to use to retrieve selected items.</param>
        /// <param name="appendPrivileges">Flag for appending privileges.</param>
        /// <returns>Collection of ExecutionResult items.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.GET, URITemplate = "/selection/{id}/executionresult/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "1df081b1-fee5-bd7d-ae49-ae300fd3abef")]
        List<global::Repository.Domain.Model.ExecutionResult> GetAllBySelection(System.Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Gets a count of ExecutionResult items based on the provided filter.
        /// </summary>
        /// <param name="filter">The filter to use to retrieve selected items.</param>
        /// <returns>A count of ExecutionResult items.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.GET, URITemplate = "/selection/{id}/executionresult/count?filter={filter}", Public = true, ID = "251c3b79-fd04-d344-09c3-d99de497baeb")]
        int GetCountBySelection(System.Guid id, string filter = null);

        /// <summary>
        /// Gets a synthetic entity of ExecutionResult items based on the provided filter.
        /// </summary>
        /// <param name="filter">The filter to use to retrieve selected items used in the table definition.</param>
        /// <param name="appendPrivileges">Flag for appending privileges.</param>
        /// <returns>A synthetic entity of ExecutionResult items.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.GET, URITemplate = "/selection/{id}/executionresult/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "ac35ce31-b640-446f-9079-93da368890f5")]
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
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.POST, URITemplate = "/executionresult/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "3a90ac05-0bd3-362a-82c7-1c67dab1b32e")]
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
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.POST, URITemplate = "/selection/{id}/executionresult/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "5c7e50aa-f59c-0721-825f-a5fdf9fab89a")]
        global::Repository.Domain.Model.Table CreateTableBySelection(global::Repository.Domain.Model.TableDefinition tableDefinition, System.Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Create a selection of type ExecutionResult based on filter criteria.
        /// </summary>
        /// <param name="filter">The filter to use to retrieve selected items used in the table definition.</param>
        /// <returns>Selection of type ExecutionResult.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.POST, URITemplate = "/selection/executionresult?filter={filter}", Public = true, ID = "d1c73027-2f6c-bd13-27e9-434d73680b9d")]
        global::Repository.Domain.Model.Selection CreateSelectionByType(string filter = null);

        /// <summary>
        /// Updates the selected ExecutionResult items to match the provided synthetic domain entity state.
        /// </summary>
        /// <param name="item">The provided domain entity synthetic state.</param>
        /// <param name="filter">The filter to use to retrieve selected items used in the table definition.</param>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.PUT, URITemplate = "/selection/{id}/executionresult/synthetic?filter={filter}", BodyParameter = "item", Public = true, ID = "5c3dabf5-083d-6c58-f56a-289ec677c7df")]
        void UpdateSelectionBySynthetic(global::Repository.Domain.Model.SyntheticRootEntity item, System.Guid id, string filter = null);

        /// <summary>
        /// Deletes the selected ExecutionResult items.
        /// </summary>
        /// <param name="filter">The filter to use to retrieve selected items used in the table definition.</param>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.DELETE, URITemplate = "/selection/{id}/executionresult?filter={filter}", Public = true, ID = "2c69dd37-fcee-54fd-4a9c-94f15761022f")]
        void DeleteBySelection(System.Guid id, string filter = null);
    }
}
