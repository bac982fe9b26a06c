// Stand-in for the maker's Garvovex.RulesEngine.Interfaces.ICustomPropertyResourceObject: a resource that carries custom property values.
namespace Garvovex.RulesEngine.Interfaces
{
    public interface ICustomPropertyResourceObject
    {
    }
}
