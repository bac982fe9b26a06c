/*
 * Declares reads and table building for operational events, returning lists typed as the
 * IEventOperational interface so any implementing type can fill them. Each read and table call
 * comes in a type-wide form and a BySelection form that adds the selection Guid as the {id} path
 * segment. Condensed and full lists differ only by the /full path segment.
 */
namespace Repository.Core.Resource {
    using System;
    using System.Collections.Generic;
    using System.Security.Principal;
    using Garvovex.Sense.Common.Communication.REST.Server;
    using global::Repository.Domain.Model;
    
    
    public interface IEventOperational_SelectionTableBaseResource {
        /// <summary>
        /// Condensed and full lists take the same filter, orderBy and appendPrivileges query keys.
        /// No count, synthetic or single-item route is declared for this type.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/eventoperational?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public=true, ID="dd4cdab1-9e0b" +
            "-b6fc-f5b2-60276c370847")]
        System.Collections.Generic.List<global::Repository.Domain.Model.IEventOperational> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);
        
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/eventoperational/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public=true, ID="b4ddade2-856c" +
            "-88b9-c701-86c036785f6c")]
        System.Collections.Generic.List<global::Repository.Domain.Model.IEventOperational> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);
        
        /// <summary>
        /// The template literal breaks inside {appendPrivileges}. The concatenation restores it as
        /// one constant, so edit both pieces together.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/selection/{id}/eventoperational?filter={filter}&orderby={orderBy}&privileges={appendPrivi" +
            "leges}", Public=true, ID="e7ee5f59-4bdc-8f06-65fe-c6ba10b2b255")]
        System.Collections.Generic.List<global::Repository.Domain.Model.IEventOperational> GetAllAsCondensedBySelection(System.Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/selection/{id}/eventoperational/full?filter={filter}&orderby={orderBy}&privileges={appendP" +
            "rivileges}", Public=true, ID="5853fd20-d2fc-056c-70f0-b682e8ddfb75")]
        System.Collections.Generic.List<global::Repository.Domain.Model.IEventOperational> GetAllBySelection(System.Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        
        /// <summary>
        /// This template splits between two query pairs at &amp;orderAscending. The split point
        /// changes nothing once the literals are joined.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Post, URITemplate="/eventoperational/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}" +
            "&orderAscending={orderAscending}", BodyParameter="tableDefinition", Public=true, ID="b34bde06-2fb8-1e45-1dcf-e649cbf52243")]
        global::Repository.Domain.Model.Table CreateTable(global::Repository.Domain.Model.TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        
        /// <summary>
        /// In this selection variant of the table call, the TableDefinition still arrives as the
        /// body, id comes from the path, and paging and sort settings come from the query.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Post, URITemplate="/selection/{id}/eventoperational/table?filter={filter}&skip={skip}&take={take}&sortColu" +
            "mn={sortColumn}&orderAscending={orderAscending}", BodyParameter="tableDefinition", Public=true, ID="58844776-20e8-414e-3b47-0b951aa0ad19")]
        global::Repository.Domain.Model.Table CreateTableBySelection(global::Repository.Domain.Model.TableDefinition tableDefinition, System.Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
    }
}
