using System;
using System.Linq.Expressions;
using System.Resources;

namespace Garvovex.Sense.UserDirectoryConnector
{
    /// <summary>
    /// A localizable text (e.g. () => QRS.some_key) with its format arguments. The host injects
    /// the resource manager, so connectors need no reference to the host's resources.
    /// </summary>
    public class UdcLocalizedResource
    {
        public static ResourceManager ResourceManager { get; set; }

        public Expression<Func<string>> LocalizedText { get; private set; }
        public object[] Args { get; private set; }

        public UdcLocalizedResource(Expression<Func<string>> localizedText, params object[] args)
        {
            LocalizedText = localizedText;
            Args = args;
        }
    }
}
