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
    /// IExecutionSession_DefaultResource REST resource
    /// </summary>
    public interface IExecutionSession_DefaultResource
    {
        /// <summary>
        /// Gets an ExecutionSession based on default state.
        /// </summary>
        /// <param name="listEntries">Flag for listing entries.</param>
        /// <returns>An ExecutionSession.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.GET, URITemplate = "/executionsession?listentries={listEntries}", Public = true, ID = "c45e23c1-3b33-a36b-e740-0c9fbb4fae72")]
        global::Repository.Domain.Model.ExecutionSession GetDefault(bool listEntries = true);
    }
}
