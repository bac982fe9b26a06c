namespace Repository.Domain.Model
{
    public enum ServiceStateEnum
    {
        /// <summary>
        /// The explicit values 0 to 5 fix the stored numbers.
        /// </summary>
        Initializing = 0,
        CertificatesNotInstalled = 1,
        Running = 2,
        NoCommunication = 3,
        Disabled = 4,
        Unknown = 5,
        NotRunning = NoCommunication,
        // Unreachable is the manager's state for a service with no status yet, apart from one known not to run.
        Unreachable = 6,
        Stopped = NoCommunication,
        RemoteNotUpdated = Unknown
    }
}
