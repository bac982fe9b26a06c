// Stand-in for the maker's Garvovex.RulesEngine.Interfaces.IResourceObject: an object rules are evaluated on.
using System;

namespace Garvovex.RulesEngine.Interfaces
{
    public interface IResourceObject
    {
        Guid ID { get; set; }
    }
}
