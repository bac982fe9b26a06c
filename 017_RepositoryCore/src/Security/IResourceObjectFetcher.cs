/*
 * Gives the rules engine's IResourceObjectFetcher a repository-side name while adding no members.
 */
using System;
using Garvovex.RulesEngine.Interfaces;
using Repository.Core.Repository.Common;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.Common;

namespace Repository.Core.Security
{
    public interface IResourceObjectFetcher : Garvovex.RulesEngine.Interfaces.IResourceObjectFetcher
    {
    }
}
