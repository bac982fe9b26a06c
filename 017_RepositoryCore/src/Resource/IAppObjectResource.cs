/*
 * Declares routes that add an AppObject and invoke publish, unpublish, approve and unapprove
 * actions on one by id, each returning an AppObject. Add is not public and carries the item in the
 * body, while the other four routes are public and take only the id from the path.
 */
namespace Repository.Core.Resource
{
    using Garvovex.Sense.Common.Communication;
    using Garvovex.Sense.Common.Communication.REST.Server;
    using Garvovex.Sense.Communication;
    using System;
    using global::Repository.Domain.Model;
    using global::Repository.Domain.Repository;

    public interface IAppObjectResource {
        /// <summary>
        /// As with Add in IAppDataSegmentResource, the template starts at '?' and has no resource
        /// segment.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "?privileges={appendPrivileges}", BodyParameter = "item", Public = false, ID = "2c730a8c-cb71-410f-862f-e7d338f9106b")]
        global::Repository.Domain.Model.AppObject Add(
            global::Repository.Domain.Model.AppObject item, 
            bool appendPrivileges = false);
        /// <summary>
        /// Publish and Unpublish are PUT routes, while Approve and Unapprove below are POST routes.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/{id}/publish", Public = true, ID = "1ae25a67-d1d0-45ef-b837-27e5f1a8ebd3")]
        global::Repository.Domain.Model.AppObject Publish(
            System.Guid id);
        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/{id}/unpublish", Public = true, ID = "dd57dc4d-c46d-4985-b534-81eb232ebbba")]
        global::Repository.Domain.Model.AppObject Unpublish(
            System.Guid id);
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/{id}/approve", Public = true, ID = "11a32390-46cc-440c-8b9f-520318c340e2")]
        global::Repository.Domain.Model.AppObject Approve(
            System.Guid id);
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/{id}/unapprove", Public = true, ID = "ee41bf75-5a7d-4196-b92e-030a5e1a6b17")]
        global::Repository.Domain.Model.AppObject Unapprove(
            System.Guid id);
    }
}
