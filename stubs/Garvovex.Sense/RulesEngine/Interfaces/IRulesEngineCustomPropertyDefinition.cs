// Stand-in for the maker's Garvovex.RulesEngine.Interfaces.IRulesEngineCustomPropertyDefinition: a custom property definition whose values rules may read.
using System;

namespace Garvovex.RulesEngine.Interfaces
{
    public interface IRulesEngineCustomPropertyDefinition
    {
        Guid ID { get; }
        string Name { get; }
        string[] ObjectTypes { get; }
    }
}
