// Stand-in for Piglet.Lexer.LexerException: thrown when the input holds a character no token starts with.
using System;

namespace Piglet.Lexer
{
    public class LexerException : Exception
    {
        public LexerException(string message, int lineNumber, string lineContents)
            : base(message)
        {
            LineNumber = lineNumber;
            LineContents = lineContents;
        }

        /// <summary>Line of the offending character, counted from 1.</summary>
        public int LineNumber { get; }

        /// <summary>The text of that line read so far, up to the offending character.</summary>
        public string LineContents { get; }
    }
}
