// Stand-in for the maker's Garvovex.RulesEngine.Interfaces.IResourceRootObject: a resource that is a root entity.
namespace Garvovex.RulesEngine.Interfaces
{
    public interface IResourceRootObject : IResourceObject
    {
    }
}
