// Stand-in for the maker's Garvovex.RulesEngine.Interfaces.IResourceObjectFetcher: loads the full object behind a
// reference a rule follows (resource.app.stream ...), by type and id.
using System;

namespace Garvovex.RulesEngine.Interfaces
{
    public interface IResourceObjectFetcher
    {
        IResourceObject FetchResourceObject(Type type, Guid id);
    }
}
