// Stand-in for the maker's Garvovex.Sense.Common.Security.Certificates.ConsoleUtility: whether the process has a
// console to write to, and clearing a console line from a column on.
using System;
using System.IO;

namespace Garvovex.Sense.Common.Security.Certificates
{
    public static class ConsoleUtility
    {
        public static bool GotConsole()
        {
            try
            {
                return !Console.IsOutputRedirected && Console.WindowWidth > 0;
            }
            catch (IOException)
            {
                return false;
            }
        }

        public static void ClearConsoleLine(int fromColumn)
        {
            Console.SetCursorPosition(fromColumn, Console.CursorTop);
            Console.Write(new string(' ', Math.Max(0, Console.WindowWidth - fromColumn - 1)));
            Console.SetCursorPosition(fromColumn, Console.CursorTop);
        }
    }
}
