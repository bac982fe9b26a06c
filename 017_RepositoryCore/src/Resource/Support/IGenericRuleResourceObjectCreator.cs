/*
 * Builds a rules-engine resource object from a GenericRuleResourceObject and reports its Type
 * through an out parameter. The second overload also takes an actions attribute type and a
 * privileges filter.
 */
using Garvovex.RulesEngine.Interfaces;
using Repository.Domain.Model;
using System;

namespace Repository.Core.Resource.Support
{
    public interface IGenericRuleResourceObjectCreator
    {
        Garvovex.RulesEngine.Interfaces.IResourceObject CreateResource(GenericRuleResourceObject resource, out Type resourceType);
        Garvovex.RulesEngine.Interfaces.IResourceObject CreateResource(GenericRuleResourceObject resource, Type actionsAttributeType, long privilegesFilter, out Type resourceType);
    }
}
