// Stand-in for the maker's rule parser (Garvovex.RulesEngine.RuleParsing.RuleParser). The rule language, as the
// seeded rules use it:
//   condition := or-expression; empty text is a condition that always holds
//   a or b, a and b, !a, not a, (a)          ("and" binds tighter than "or")
//   operand [= | != | like | matches operand]  an operand alone is a condition when it is true
//   operand := "string" | number | true | false | path
//   path    := name { . name | . @customproperty | . Function(args) }   e.g. resource.app.stream.HasPrivilege("read")
// Names and keywords are case-insensitive. Errors are thrown as Piglet's LexerException / ParseException.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Garvovex.RulesEngine.Cache;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.RulesEngine.RuleParsing.Parsetree;
using Piglet.Lexer;
using Piglet.Parser;

namespace Garvovex.RulesEngine.RuleParsing
{
    public class RuleParser : IRuleParser
    {
        private readonly IRulesEngineConfiguration _configuration;

        public RuleParser()
        {
        }

        public RuleParser(IRulesEngineConfiguration configuration)
        {
            _configuration = configuration;
        }

        public RuleParseTree Parse(string rule)
        {
            var tokens = Tokenize(rule ?? string.Empty);
            var parser = new TokenReader(rule ?? string.Empty, tokens);
            RuleNode root = null;
            if (parser.Peek.Kind != TokenKind.End)
            {
                root = parser.ParseOr();
                parser.Expect(TokenKind.End, "and", "or", "end of rule");
            }
            CheckPatterns(root);
            return new RuleParseTree(rule, root);
        }

        public ParsedRule GetParsedRule(RuleContainer ruleContainer)
        {
            try
            {
                return new ParsedRule(ruleContainer, Parse(ruleContainer.SourceRule.Rule), null);
            }
            catch (Exception e) when (e is LexerException || e is ParseException || e is RuleParseTreeLikePatternException || e is RuleParseTreeMatchesPatternException)
            {
                return new ParsedRule(ruleContainer, null, e);
            }
        }

        private void CheckPatterns(RuleNode node)
        {
            switch (node)
            {
                case LogicalNode logical:
                    CheckPatterns(logical.Left);
                    CheckPatterns(logical.Right);
                    break;
                case NotNode not:
                    CheckPatterns(not.Operand);
                    break;
                case ComparisonNode comparison when !(comparison.Right is ConstantNode):
                    if (comparison.Operator == "like" && _configuration != null && !_configuration.SupportNonConstantLikePatterns)
                        throw new RuleParseTreeLikePatternException("The pattern after 'like' must be a constant");
                    if (comparison.Operator == "matches" && _configuration != null && !_configuration.SupportNonConstantMatchesPatterns)
                        throw new RuleParseTreeMatchesPatternException("The pattern after 'matches' must be a constant");
                    break;
            }
        }

        #region Lexer

        internal enum TokenKind
        {
            Identifier, String, Number, And, Or, Not, Like, Matches, True, False,
            Equal, NotEqual, Bang, LeftParen, RightParen, Dot, Comma, At, End
        }

        internal sealed class Token
        {
            public TokenKind Kind;
            public string Text;
            public int Position;
            public int Line;
            public int LineStart;
        }

        private static readonly Dictionary<string, TokenKind> Keywords = new Dictionary<string, TokenKind>(StringComparer.OrdinalIgnoreCase)
        {
            { "and", TokenKind.And }, { "or", TokenKind.Or }, { "not", TokenKind.Not }, { "like", TokenKind.Like },
            { "matches", TokenKind.Matches }, { "true", TokenKind.True }, { "false", TokenKind.False }
        };

        private static List<Token> Tokenize(string text)
        {
            var tokens = new List<Token>();
            int i = 0, line = 1, lineStart = 0;
            while (true)
            {
                while (i < text.Length && char.IsWhiteSpace(text[i]))
                {
                    if (text[i] == '\n')
                    {
                        line++;
                        lineStart = i + 1;
                    }
                    i++;
                }
                var token = new Token { Position = i, Line = line, LineStart = lineStart };
                tokens.Add(token);
                if (i >= text.Length)
                {
                    token.Kind = TokenKind.End;
                    token.Text = string.Empty;
                    return tokens;
                }

                var c = text[i];
                var start = i;
                if (char.IsLetter(c) || c == '_')
                {
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_')) i++;
                    token.Text = text.Substring(start, i - start);
                    token.Kind = Keywords.TryGetValue(token.Text, out var keyword) ? keyword : TokenKind.Identifier;
                }
                else if (char.IsDigit(c))
                {
                    while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.')) i++;
                    token.Text = text.Substring(start, i - start);
                    token.Kind = TokenKind.Number;
                }
                else if (c == '"')
                {
                    var value = new StringBuilder();
                    i++;
                    while (true)
                    {
                        if (i >= text.Length || text[i] == '\n')
                            throw new LexerException("Unterminated string", line, text.Substring(lineStart, i - lineStart));
                        if (text[i] == '"')
                        {
                            i++;
                            break;
                        }
                        // \" and \\ stand for the character itself; any other backslash is kept (regex patterns).
                        if (text[i] == '\\' && i + 1 < text.Length && (text[i + 1] == '"' || text[i + 1] == '\\'))
                            i++;
                        value.Append(text[i]);
                        i++;
                    }
                    token.Text = value.ToString();
                    token.Kind = TokenKind.String;
                }
                else
                {
                    i++;
                    switch (c)
                    {
                        case '=': token.Kind = TokenKind.Equal; break;
                        case '!' when i < text.Length && text[i] == '=': i++; token.Kind = TokenKind.NotEqual; break;
                        case '!': token.Kind = TokenKind.Bang; break;
                        case '(': token.Kind = TokenKind.LeftParen; break;
                        case ')': token.Kind = TokenKind.RightParen; break;
                        case '.': token.Kind = TokenKind.Dot; break;
                        case ',': token.Kind = TokenKind.Comma; break;
                        case '@': token.Kind = TokenKind.At; break;
                        default:
                            throw new LexerException("Illegal character '" + c + "'", line, text.Substring(lineStart, i - lineStart));
                    }
                    token.Text = text.Substring(start, i - start);
                }
            }
        }

        internal static string TokenName(TokenKind kind)
        {
            switch (kind)
            {
                case TokenKind.Identifier: return "identifier";
                case TokenKind.String: return "string";
                case TokenKind.Number: return "number";
                case TokenKind.Equal: return "=";
                case TokenKind.NotEqual: return "!=";
                case TokenKind.Bang: return "!";
                case TokenKind.LeftParen: return "(";
                case TokenKind.RightParen: return ")";
                case TokenKind.Dot: return ".";
                case TokenKind.Comma: return ",";
                case TokenKind.At: return "@";
                case TokenKind.End: return "end of rule";
                default: return kind.ToString().ToLowerInvariant();
            }
        }

        #endregion

        #region Parser

        private sealed class LexerState : ILexerState
        {
            public string LastLexeme { get; set; }
            public int CurrentLineNumber { get; set; }
            public string CurrentLine { get; set; }
        }

        /// <summary>Recursive descent over the token list, one method per precedence level.</summary>
        private sealed class TokenReader
        {
            private static readonly string[] OperandStart = { "string", "number", "true", "false", "identifier", "(", "!", "not" };
            private readonly string _text;
            private readonly List<Token> _tokens;
            private int _index;

            public TokenReader(string text, List<Token> tokens)
            {
                _text = text;
                _tokens = tokens;
            }

            public Token Peek => _tokens[_index];

            private Token Next() => _tokens[_index++];

            public Token Expect(TokenKind kind, params string[] expected)
            {
                if (Peek.Kind != kind)
                    throw Error(expected.Length == 0 ? new[] { TokenName(kind) } : expected);
                return Next();
            }

            private ParseException Error(string[] expected)
            {
                var found = Peek;
                var lineEnd = Math.Min(_text.Length, found.Position + found.Text.Length + (found.Kind == TokenKind.String ? 2 : 0));
                var state = new LexerState
                {
                    LastLexeme = found.Text,
                    CurrentLineNumber = found.Line,
                    CurrentLine = _text.Substring(found.LineStart, Math.Max(0, lineEnd - found.LineStart))
                };
                var foundName = TokenName(found.Kind);
                return new ParseException("Expected " + string.Join(",", expected) + " but found " + foundName, state, foundName, expected);
            }

            public RuleNode ParseOr()
            {
                var left = ParseAnd();
                while (Peek.Kind == TokenKind.Or)
                {
                    var position = Next().Position;
                    left = new LogicalNode { IsAnd = false, Left = left, Right = ParseAnd(), Position = position };
                }
                return left;
            }

            private RuleNode ParseAnd()
            {
                var left = ParseUnary();
                while (Peek.Kind == TokenKind.And)
                {
                    var position = Next().Position;
                    left = new LogicalNode { IsAnd = true, Left = left, Right = ParseUnary(), Position = position };
                }
                return left;
            }

            private RuleNode ParseUnary()
            {
                if (Peek.Kind == TokenKind.Bang || Peek.Kind == TokenKind.Not)
                {
                    var position = Next().Position;
                    return new NotNode { Operand = ParseUnary(), Position = position };
                }
                if (Peek.Kind == TokenKind.LeftParen)
                {
                    Next();
                    var inner = ParseOr();
                    Expect(TokenKind.RightParen, ")", "and", "or");
                    return inner;
                }
                return ParseComparison();
            }

            private RuleNode ParseComparison()
            {
                var left = ParseOperand();
                string op;
                switch (Peek.Kind)
                {
                    case TokenKind.Equal: op = "="; break;
                    case TokenKind.NotEqual: op = "!="; break;
                    case TokenKind.Like: op = "like"; break;
                    case TokenKind.Matches: op = "matches"; break;
                    default: return left;
                }
                var position = Next().Position;
                return new ComparisonNode { Left = left, Operator = op, Right = ParseOperand(), Position = position };
            }

            private OperandNode ParseOperand()
            {
                var token = Peek;
                switch (token.Kind)
                {
                    case TokenKind.String:
                    case TokenKind.Number:
                        Next();
                        return new ConstantNode { Value = token.Text, Position = token.Position };
                    case TokenKind.True:
                    case TokenKind.False:
                        Next();
                        return new ConstantNode { Value = token.Text.ToLowerInvariant(), Position = token.Position };
                    case TokenKind.Identifier:
                        return ParsePath();
                    default:
                        throw Error(OperandStart);
                }
            }

            private PathNode ParsePath()
            {
                var path = new PathNode { Position = Peek.Position };
                path.Segments.Add(ParseSegment(false));
                while (Peek.Kind == TokenKind.Dot)
                {
                    Next();
                    path.Segments.Add(ParseSegment(true));
                }
                return path;
            }

            private PathSegment ParseSegment(bool allowCustomProperty)
            {
                var segment = new PathSegment { Position = Peek.Position };
                if (allowCustomProperty && Peek.Kind == TokenKind.At)
                {
                    Next();
                    segment.IsCustomProperty = true;
                }
                segment.Name = Expect(TokenKind.Identifier, segment.IsCustomProperty || !allowCustomProperty ? new[] { "identifier" } : new[] { "identifier", "@" }).Text;
                if (!segment.IsCustomProperty && Peek.Kind == TokenKind.LeftParen)
                {
                    Next();
                    segment.Arguments = new List<OperandNode>();
                    if (Peek.Kind != TokenKind.RightParen)
                    {
                        segment.Arguments.Add(ParseOperand());
                        while (Peek.Kind == TokenKind.Comma)
                        {
                            Next();
                            segment.Arguments.Add(ParseOperand());
                        }
                    }
                    Expect(TokenKind.RightParen, ")", ",");
                }
                return segment;
            }
        }

        #endregion
    }
}
