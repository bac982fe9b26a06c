/*
 * Narrows actions for a resource in an environment. AllowedPrivileges returns a long mask, and
 * RemoveProhibitedActions returns a SecurityActions value derived from the one passed in.
 */
using System.Diagnostics.CodeAnalysis;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.Communication.Communication.Security;
using Repository.Domain;
using Repository.Domain.Model;

namespace Repository.Core.Security.RulesEngine
{
    public interface IUserActionLimiter
    {
        long AllowedPrivileges(System.Type resourceType, IResourceObject resource, Environment environment);
        SecurityActions RemoveProhibitedActions(SecurityActions actions, IResourceObject resource, Environment environment);
    }
}
