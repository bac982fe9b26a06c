/*
 * Mirrors the operational-event resource for events typed as IEvent: condensed and full listing,
 * each with a selection-scoped form, plus table creation over all events or over one selection.
 * Parameters and defaults line up route for route with the operational-event interface. Only the
 * /event path root and the element type differ.
 */
namespace Repository.Core.Resource {
    using System;
    using System.Collections.Generic;
    using System.Security.Principal;
    using Garvovex.Sense.Common.Communication.REST.Server;
    using global::Repository.Domain.Model;
    
    
    public interface IEvent_SelectionTableBaseResource {
        /// <summary>
        /// The ID literal is split across two strings joined by +, which C# folds into one
        /// constant, as attribute arguments require.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/event?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public=true, ID="e8c1049f-a5f9-f22b" +
            "-2740-1b7f1ca0873d")]
        System.Collections.Generic.List<global::Repository.Domain.Model.IEvent> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);
        
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/event/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public=true, ID="7b2f5ea9-a1c4-c548" +
            "-10df-0ae827f89611")]
        System.Collections.Generic.List<global::Repository.Domain.Model.IEvent> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);
        
        /// <summary>
        /// The {id} segment follows /selection and binds to the Guid id parameter. filter and
        /// orderBy stay in the query string as in the type-wide routes.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/selection/{id}/event?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public=true, ID="049049e0-ae0f-4c1b" +
            "-b89a-2560cb9d7183")]
        System.Collections.Generic.List<global::Repository.Domain.Model.IEvent> GetAllAsCondensedBySelection(System.Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/selection/{id}/event/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public=true, ID="310fdef8-ec0a" +
            "-5cd6-2b5e-39dfc20804bc")]
        System.Collections.Generic.List<global::Repository.Domain.Model.IEvent> GetAllBySelection(System.Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        
        /// <summary>
        /// As C# defaults, skip and take are 0, sortColumn is null and orderAscending is true.
        /// tableDefinition, the posted body, has no default.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Post, URITemplate="/event/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscen" +
            "ding={orderAscending}", BodyParameter="tableDefinition", Public=true, ID="f5b4a09b-ebd2-ee56-4425-042f3965a359")]
        global::Repository.Domain.Model.Table CreateTable(global::Repository.Domain.Model.TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        
        /// <summary>
        /// This route uses the same query keys as CreateTable, plus the selection id in the path.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Post, URITemplate="/selection/{id}/event/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortCol" +
            "umn}&orderAscending={orderAscending}", BodyParameter="tableDefinition", Public=true, ID="606b820c-3668-446c-b265-e54d0fe7ebad")]
        global::Repository.Domain.Model.Table CreateTableBySelection(global::Repository.Domain.Model.TableDefinition tableDefinition, System.Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
    }
}
