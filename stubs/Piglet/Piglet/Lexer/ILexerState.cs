// Stand-in for Piglet.Lexer.ILexerState: where the lexer stood when the parser failed.
namespace Piglet.Lexer
{
    public interface ILexerState
    {
        /// <summary>The text of the last token read.</summary>
        string LastLexeme { get; }

        int CurrentLineNumber { get; }

        /// <summary>The text of the current line read so far.</summary>
        string CurrentLine { get; }
    }
}
