/*
 * Adds to the local IResourceObjectFetcher contract a lookup of one resource object by its CLR
 * type and Guid id.
 */
using System;
using System.Collections.Generic;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.Common.Configuration;
using Repository.Core.Exceptions;
using Repository.Core.Repository.Common;
using Repository.Domain.Model.Interfaces;
using Repository.Localization;

namespace Repository.Core.Security
{
    public interface ICachingResourceObjectFetcher : IResourceObjectFetcher
    {
        IResourceObject FetchResourceObject(Type type, Guid id);
    }
}
