// Stand-in for the maker's Garvovex.RulesEngine.Interfaces.IRulesEngineUser: the user a rule is evaluated for.
namespace Garvovex.RulesEngine.Interfaces
{
    public interface IRulesEngineUser
    {
        string UserId { get; }
        string UserDirectory { get; }
    }
}
