// Stand-in for the maker's Garvovex.RulesEngine.Interfaces.IEnvironment: the request environment rules read as
// environment.<name>; names that are no property of the environment are read as transient attributes.
using System.Collections.Generic;

namespace Garvovex.RulesEngine.Interfaces
{
    public interface IEnvironment
    {
        IEnumerable<object> GetTransientAttribute(string attributeName);
    }
}
