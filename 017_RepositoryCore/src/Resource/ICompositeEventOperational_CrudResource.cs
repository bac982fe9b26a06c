/*
 * Declares the CRUD REST routes for CompositeEventOperational items under
 * /compositeeventoperational. They cover reads by GUID, list and count reads with a filter and
 * ordering, adds of one or many items, privilege previews, a partial update and a delete.
 * BodyParameter names the method parameter that receives the request body, and ids come from the
 * route.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    public interface ICompositeEventOperational_CrudResource
    {
        /// <summary>
        /// The id is taken from the path, and appendPrivileges defaults to false, as in every read
        /// here that accepts it.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/compositeeventoperational/{id}?privileges={appendPrivileges}", Public = true, ID = "5c176aa1-0144-5543-aee0-84aaf151b2a0")]
        CompositeEventOperational Get(Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Same path as GetDefault in the Default resource, told apart only by query keys: filter,
        /// orderby and privileges here, listentries there.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/compositeeventoperational?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "8f4d253c-4b59-50db-c645-4e7606f523e2")]
        List<CompositeEventOperational> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/compositeeventoperational/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "72eba094-5ebb-365e-603e-a2224a226c2c")]
        List<CompositeEventOperational> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// The count route takes only a filter.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/compositeeventoperational/count?filter={filter}", Public = true, ID = "aecf751f-fc83-f00d-3ed5-718ebb800e31")]
        int GetCount(string filter = null);

        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/compositeeventoperational?privileges={appendPrivileges}", BodyParameter = "item", Public = true, ID = "d4fffbad-58c7-ec44-93e6-b380734df3fc")]
        CompositeEventOperational Add(CompositeEventOperational item, bool appendPrivileges = false);

        /// <summary>
        /// Posts a list body to /many and returns a list, where Add takes and returns a single
        /// item.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/compositeeventoperational/many?privileges={appendPrivileges}", BodyParameter = "items", Public = true, ID = "e03ce322-432d-dcc9-7f70-f25550f8f5bd")]
        List<CompositeEventOperational> AddMany(List<CompositeEventOperational> items, bool appendPrivileges = false);

        /// <summary>
        /// Posts an item and returns a bool, with no query values.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/compositeeventoperational/previewcreateprivilege", BodyParameter = "item", Public = true, ID = "e8966e9c-a1f0-4c6a-863d-0bcff3ae29c6")]
        bool PreviewCreatePrivilege(CompositeEventOperational item);

        /// <summary>
        /// privilegesFilter defaults to 4294967295, which is 2^32 − 1, so all of the low 32 bits
        /// are set, held in a long.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/compositeeventoperational/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "07fb098f-66da-4050-7e49-039917800632")]
        List<string> PreviewPrivileges(CompositeEventOperational item, long privilegesFilter = 4294967295L);

        /// <summary>
        /// A PATCH with CanPartialUpdate set, where the item comes from the body and the id from
        /// the path.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.PATCH, URITemplate = "/compositeeventoperational/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "64092c43-ac5e-28aa-423e-41055aa129ae")]
        CompositeEventOperational Update(CompositeEventOperational item, Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Takes only the path id, with no body and no result.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/compositeeventoperational/{id}", Public = true, ID = "56698f94-feeb-03a4-bce9-e1c26a90769e")]
        void Delete(Guid id);
    }
}
