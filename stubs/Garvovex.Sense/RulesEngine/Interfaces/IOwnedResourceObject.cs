// Stand-in for the maker's Garvovex.RulesEngine.Interfaces.IOwnedResourceObject: a resource that has an owner.
namespace Garvovex.RulesEngine.Interfaces
{
    public interface IOwnedResourceObject
    {
    }
}
