using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model.Interfaces;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource.Common
{
    /// <summary>
    /// Provides an interface for the resource creation
    /// </summary>
    public interface IResourceBuilder
    {
        /// <summary>
        /// Configures the RESTEngineConfiguration resources
        /// </summary>
        /// <param name="restEngineConfiguration">The rest engine configuration</param>
        /// <param name="modelInterfaceTypes">A list of types for which resources must be created</param>
        void SetupResources(
            RESTEngineConfiguration restEngineConfiguration,
            IEnumerable<Type> modelInterfaceTypes);

    }
}
