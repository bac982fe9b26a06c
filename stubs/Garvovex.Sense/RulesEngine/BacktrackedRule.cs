// Stand-in for the maker's Garvovex.RulesEngine.BacktrackedRule: a rule broken down into rows of
// resource and user conditions (each row is an and-ed set, the rows are or-ed).
using System.Collections.Generic;

namespace Garvovex.RulesEngine
{
    public class BacktrackedRule
    {
        public string ResourceType { get; set; }
        public List<List<Condition>> ResourceConditions { get; set; } = new List<List<Condition>>();
        public List<List<Condition>> UserConditions { get; set; } = new List<List<Condition>>();
        public string Message { get; set; }
        public bool Backtracked { get; set; }
    }
}
