/*
 * Declares the two actions on a node role, each given as one DefinitionEnum value: adding it and
 * removing it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using Repository.Domain.Model;
using Garvovex.Sense.Logging;

namespace Repository.Core.ServerNodes
{
    public interface IRoleActionExecuter
    {
        void AddRole(DefinitionEnum role);
        void RemoveRole(DefinitionEnum role);
    }
}
