namespace Repository.Core.Engine.Logging
{
    /// <summary>
    /// Represents a server that accepts log connections and handles the packets sent by the connected clients.
    /// </summary>
    public interface ILogPipeServer
    {
        /// <summary>
        /// Lets callers avoid starting the server twice.
        /// </summary>
        bool IsStarted { get; }

        void Start();
        void Stop();
    }
}
