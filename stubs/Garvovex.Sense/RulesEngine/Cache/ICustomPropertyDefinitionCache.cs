// Stand-in for the maker's Garvovex.RulesEngine.Cache.ICustomPropertyDefinitionCache: the custom property
// definitions kept in memory for rule authoring.
using System;
using System.Collections.Generic;
using Garvovex.RulesEngine.Interfaces;

namespace Garvovex.RulesEngine.Cache
{
    public interface ICustomPropertyDefinitionCache
    {
        IEnumerable<IRulesEngineCustomPropertyDefinition> Cache { get; }

        DateTime ModifiedDate { get; }

        void Initialize(List<IRulesEngineCustomPropertyDefinition> definitions);

        void AddValue(IRulesEngineCustomPropertyDefinition definition);

        void UpdateValue(IRulesEngineCustomPropertyDefinition definition);

        void DeleteValue(Guid id);
    }
}
