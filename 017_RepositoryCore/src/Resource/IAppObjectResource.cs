namespace Repository.Core.Resource
{
    using Garvovex.Sense.Common.Communication;
    using Garvovex.Sense.Common.Communication.REST.Server;
    using Garvovex.Sense.Common.Communication.REST.Server.Validator;
    using Garvovex.Sense.Common.Entity;
    using Garvovex.Sense.Common.Entity.JsonRpc;
    using Garvovex.Sense.Common.Log;
    using Garvovex.Sense.Common.LogicEntity;
    using Garvovex.Sense.Common.SystemIntegration.Entity;
    using Garvovex.Sense.Communication;
    using Garvovex.Sense.Communication.Console;
    using Garvovex.Sense.Communication.Communicator;
    using Garvovex.Sense.Communication.HTTP;
    using Garvovex.Sense.Communication.Installation;
    using Garvovex.Sense.Communication.Upgrade;
    using Garvovex.Sense.Communication.Log;
    using Garvovex.Sense.Communication.Network;
    using Garvovex.Sense.Communication.Regional;
    using Garvovex.Sense.Communication.Repository;
    using Garvovex.Sense.Communication.Repository.Configuration;
    using System;
    using Repository.Domain.Model;
    using Repository.Domain.Model.Reflection;
    using Repository.Domain.Repository;
    using Repository.Domain.Services;

    /// <summary>
    /// App object routes. Adding is not public; the state changes are, and each returns the updated
    /// object.
    /// </summary>
    public interface IAppObjectResource {
        /// <summary>
        /// Adds the posted object; privileges are returned only on request.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "?privileges={appendPrivileges}", BodyParameter = "item", Public = false, ID = "2c730a8c-cb71-410f-862f-e7d338f9106b")]
        global::Repository.Domain.Model.AppObject Add(
            global::Repository.Domain.Model.AppObject item, 
            bool appendPrivileges = false);
        /// <summary>
        /// Publish and unpublish use PUT while approve and unapprove use POST. Clients must use the
        /// listed verb, since the route is matched on method as well as path.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/{id}/publish", Public = true, ID = "1ae25a67-d1d0-45ef-b837-27e5f1a8ebd3")]
        global::Repository.Domain.Model.AppObject Publish(
            System.Guid id);
        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/{id}/unpublish", Public = true, ID = "dd57dc4d-c46d-4985-b534-81eb232ebbba")]
        global::Repository.Domain.Model.AppObject Unpublish(
            System.Guid id);
        /// <summary>
        /// Approve takes only the id, with no body.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/{id}/approve", Public = true, ID = "11a32390-46cc-440c-8b9f-520318c340e2")]
        global::Repository.Domain.Model.AppObject Approve(
            System.Guid id);
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/{id}/unapprove", Public = true, ID = "ee41bf75-5a7d-4196-b92e-030a5e1a6b17")]
        global::Repository.Domain.Model.AppObject Unapprove(
            System.Guid id);
    }
}
