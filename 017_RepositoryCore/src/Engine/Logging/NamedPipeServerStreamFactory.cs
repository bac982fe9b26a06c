using System.Diagnostics.CodeAnalysis;

namespace Repository.Core.Engine.Logging
{
    /// <summary>
    /// Provides a high-level mechanism for interprocess communication through named pipes. 
    /// </summary>
    public class NamedPipeServerStreamFactory: INamedPipeServerStreamFactory
    {
        /// <summary>
        /// Each call opens a new server instance on the same pipe name. The caller owns it and must
        /// dispose it.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "NamedPipeServerStream is disposed outside after usage.")]
        public INamedPipeServerStreamWrapper Create()
        {
            return new NamedPipeServerStreamWrapper();
        }
    }
}
