// Stand-in for the maker's Garvovex.RulesEngine.Condition: one property/operator/value test of a backtracked rule.
namespace Garvovex.RulesEngine
{
    public class Condition
    {
        public string Property { get; set; }
        public string Operator { get; set; }
        public string Value { get; set; }
    }
}
