namespace Repository.Core.Bootstrap
{
    /// <summary>
    /// The system programs the bootstrappers run through CommandLineExecutor.
    /// </summary>
    public enum Command
    {
        /// <summary>netsh: adds and removes the HTTP URL reservations (URL ACLs) of the services.</summary>
        NetShell
    }
}
