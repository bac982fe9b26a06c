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
    /// IExtension_DefaultResource REST resource
    /// </summary>
    public interface IExtension_DefaultResource
    {
        /// <summary>
        /// Gets an Extension based on default state.
        /// </summary>
        /// <param name="listEntries">Flag for listing entries.</param>
        /// <returns>An Extension.</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.GET, URITemplate = "/extension?listentries={listEntries}", Public = true, ID = "fae756c4-f24e-bf24-d3e1-56233f447ff4")]
        global::Repository.Domain.Model.Extension GetDefault(bool listEntries = true);
    }
}
