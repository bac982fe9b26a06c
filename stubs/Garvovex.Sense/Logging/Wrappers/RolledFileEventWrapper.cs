// Stand-in for the maker's Garvovex.Sense.Logging.Wrappers roll notification: the logging raises FileRolled with
// the name of each log file it has rolled over.
using System;

namespace Garvovex.Sense.Logging.Wrappers
{
    public class RolledFileEventArgs : EventArgs
    {
        public RolledFileEventArgs(string filename)
        {
            Filename = filename;
        }

        public string Filename { get; }
    }

    public static class RolledFileEventWrapper
    {
        public static event EventHandler<RolledFileEventArgs> FileRolled;

        public static void RaiseFileRolled(object sender, string filename)
        {
            FileRolled?.Invoke(sender, new RolledFileEventArgs(filename));
        }
    }
}
