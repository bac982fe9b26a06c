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
    /// Default data segment template.
    /// </summary>
    public interface IAppDataSegment_DefaultResource {
        /// <summary>
        /// Same path as the list route, separated only by the listentries query, which defaults to
        /// true.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/app/datasegment?listentries={listEntries}", Public = true, ID = "15ebc0ac-f316-9581-e220-b5463f14419d")]
        global::Repository.Domain.Model.AppDataSegment GetDefault(
            bool listEntries = true);
    }
}
