/*
 * Declares a REST contract with two public POST endpoints, /create and /update, each taking its
 * request body into a parameter named bundle and answering with one ExternalProgramTask.
 */
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.Logging;
using Repository.Domain;
using Repository.Domain.Model;
using Newtonsoft.Json;
using System.Resources;
using Garvovex.Sense.Lef;
using Repository;
using Repository.Core;
using Autofac;
using System.Runtime.Caching;
using Microsoft.Win32;
using System.ServiceProcess;
using Garvovex.RulesEngine;
using System.Timers;
using System.Data.Entity.Core.EntityClient;
using Repository.Core.Resource;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Interface IExternalProgramTaskBundleResource
    /// </summary>
    public interface IExternalProgramTaskBundleResource
    {

        /// <summary>
        /// Takes a whole ExternalProgramTaskBundle and returns a single ExternalProgramTask, not a
        /// list.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, Public = true, BodyParameter = "bundle", URITemplate = "/create", ID = "0e36b79e-7353-4855-ab84-35292dbcdd74")]
		ExternalProgramTask AddBundle(ExternalProgramTaskBundle bundle);
		/// <summary>
		/// Takes an ExternalProgramTaskChange rather than a bundle type, though the body parameter
		/// is still named bundle.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.POST, Public = true, BodyParameter = "bundle", URITemplate = "/update", ID = "69bae80e-f6a2-43f3-9cd7-b4b2218ad4f6")]
		ExternalProgramTask UpdateBundle(ExternalProgramTaskChange bundle);

    }
}
