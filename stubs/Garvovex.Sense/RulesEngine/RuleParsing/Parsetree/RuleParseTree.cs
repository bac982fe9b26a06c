// Stand-in for the maker's rule parse tree (Garvovex.RulesEngine.RuleParsing.Parsetree): the condition of a rule
// as the parser builds it, read by the evaluator and the backtracker.
using System.Collections.Generic;

namespace Garvovex.RulesEngine.RuleParsing.Parsetree
{
    public class RuleParseTree
    {
        public RuleParseTree(string text, RuleNode root)
        {
            Text = text;
            Root = root;
        }

        public string Text { get; }

        public RuleNode Root { get; }
    }

    public abstract class RuleNode
    {
        /// <summary>Character position of the node in the rule text.</summary>
        public int Position { get; set; }
    }

    /// <summary>"and" / "or" of two conditions.</summary>
    public class LogicalNode : RuleNode
    {
        public bool IsAnd { get; set; }
        public RuleNode Left { get; set; }
        public RuleNode Right { get; set; }
    }

    /// <summary>"!" or "not" before a condition.</summary>
    public class NotNode : RuleNode
    {
        public RuleNode Operand { get; set; }
    }

    /// <summary>Left Operator Right, the operator one of =, !=, like, matches.</summary>
    public class ComparisonNode : RuleNode
    {
        public OperandNode Left { get; set; }
        public string Operator { get; set; }
        public OperandNode Right { get; set; }
    }

    public abstract class OperandNode : RuleNode
    {
    }

    /// <summary>A string, number, true or false.</summary>
    public class ConstantNode : OperandNode
    {
        public string Value { get; set; }
    }

    /// <summary>user.roles, resource.app.stream.HasPrivilege("read"), resource.@Dept ...</summary>
    public class PathNode : OperandNode
    {
        public List<PathSegment> Segments { get; } = new List<PathSegment>();

        public override string ToString()
        {
            return string.Join(".", Segments);
        }
    }

    public class PathSegment
    {
        public string Name { get; set; }

        /// <summary>Written with a leading "@": a custom property.</summary>
        public bool IsCustomProperty { get; set; }

        /// <summary>Null for a property, the argument list for a function call.</summary>
        public List<OperandNode> Arguments { get; set; }

        public int Position { get; set; }

        public override string ToString()
        {
            var name = (IsCustomProperty ? "@" : "") + Name;
            return Arguments == null
                ? name
                : name + "(" + string.Join(", ", Arguments.ConvertAll(a => a is ConstantNode c ? "\"" + c.Value + "\"" : a.ToString())) + ")";
        }
    }
}
