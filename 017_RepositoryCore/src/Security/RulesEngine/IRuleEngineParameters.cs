using Repository.Domain.Model.Interfaces;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Security.RulesEngine
{
    /// <summary>
    /// Defines an interface for SecurityRuleEngine parameters
    /// </summary>
    public interface IRuleEngineParameters
    {
        /// <summary>
        /// Gets the Environment part of the ACL evaluation
        /// </summary>
        Environment Environment { get; set; }

        /// <summary>
        /// Gets the Globals part of the ACL evaluation
        /// </summary>
        Dictionary<string, object> Globals { get; }
        
        /// <summary>
        /// Gets the RuleContext part of the ACL evaluation
        /// </summary>
        RuleContextEnum RuleContext { get; }

        /// <summary>
        /// Gets or sets the Resource part of the ACL evaluation
        /// </summary>
        IRepositoryObject Resource { get; set; }

        /// <summary>
        /// Gets the type of the Resource part of the ACL evaluation
        /// </summary>
        Type GetResourceType();

        /// <summary>
        /// Gets the id for the resource. Added to support plans.
        /// </summary>
        string GetResourceKey();
    }
}
