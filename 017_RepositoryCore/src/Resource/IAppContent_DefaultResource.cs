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
    /// Default app content template.
    /// </summary>
    public interface IAppContent_DefaultResource {
        /// <summary>
        /// Shares the /app/content path with the list route and is told apart only by the
        /// listentries query; listEntries defaults to true.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/app/content?listentries={listEntries}", Public = true, ID = "4d486f37-c652-85bb-c291-a7384cccdfad")]
        global::Repository.Domain.Model.AppContent GetDefault(
            bool listEntries = true);
    }
}
