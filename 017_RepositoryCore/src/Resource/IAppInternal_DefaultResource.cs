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
    using Repository.Domain.Model;
    using Repository.Domain.Model.Reflection;
    using Repository.Domain.Repository;
    using Repository.Domain.Services;

    /// <summary>
    /// Default template for internal app records.
    /// </summary>
    public interface IAppInternal_DefaultResource {
        /// <summary>
        /// Separated from the list route on the same path only by listentries, which defaults to
        /// true.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/app/internal?listentries={listEntries}", Public = true, ID = "fe74df93-a748-e84f-61ae-d78c3b668276")]
        global::Repository.Domain.Model.AppInternal GetDefault(
            bool listEntries = true);
    }
}
