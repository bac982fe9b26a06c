/*
 * Keeps snapshot endpoints in place only to reject them: each one throws the deprecated-feature
 * exception for Synchronized Persistence.
 */
using Garvovex.Sense.Common.Logging;
using Repository.Core.Exceptions;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using Garvovex.Sense.Common;

namespace Repository.Core.Resource
{    
    internal class SynchronizationResource : ISynchronizationResource
    {
        /// <summary>
        /// ManualLogging is set here and no audit flag is set, unlike the other resources;
        /// RestoreSnapShot carries no logging attribute at all.
        /// </summary>
        [RESTMethodLogging(Service = Garvovex.Sense.Common.Logging.GarvovexService.Repository, ManualLogging = true)]
        public bool CreateSnapshot()
        {
            throw UnsupportedRepositoryOperationException.DeprecatedFeatureException("Synchronized Persistence");
        }

        public void RestoreSnapShot()
        {
            throw UnsupportedRepositoryOperationException.DeprecatedFeatureException("Synchronized Persistence");
        }
    }
}
