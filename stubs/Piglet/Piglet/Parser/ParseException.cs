// Stand-in for Piglet.Parser.ParseException: thrown when a token arrives that the grammar does not allow there.
using System;
using Piglet.Lexer;

namespace Piglet.Parser
{
    public class ParseException : Exception
    {
        public ParseException(string message, ILexerState lexerState, string foundToken, string[] expectedTokens)
            : base(message)
        {
            LexerState = lexerState;
            FoundToken = foundToken;
            ExpectedTokens = expectedTokens;
        }

        public ILexerState LexerState { get; }

        /// <summary>Name of the token that was found.</summary>
        public string FoundToken { get; }

        /// <summary>Names of the tokens that would have been accepted.</summary>
        public string[] ExpectedTokens { get; }
    }
}
