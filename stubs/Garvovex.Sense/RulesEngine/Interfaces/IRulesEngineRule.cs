// Stand-in for the maker's Garvovex.RulesEngine.Interfaces.IRulesEngineRule: a rule the engine evaluates (a system rule).
using System;

namespace Garvovex.RulesEngine.Interfaces
{
    public interface IRulesEngineRule
    {
        Guid ID { get; }
        string Name { get; }
        string Category { get; }
        string ResourceFilter { get; }
        string Rule { get; }
        bool Disabled { get; }
    }
}
