namespace Repository.Core
{
    /// <summary>
    /// The repository service's own state, as ICoreServiceState holds it and the service state
    /// resource reports it; a central node reads a rim node's value through that resource. The
    /// first three keep the values of the matching ServiceStateEnum members.
    /// </summary>
    public enum RepositoryServiceState
    {
        Initializing = 0,
        CertificatesNotInstalled = 1,
        Running = 2,
        Unknown = 5,
        Init,
        // A node whose certificates fail validation waits for them (the setup service takes them) and reports
        // them as not installed.
        Uninitialized = CertificatesNotInstalled,
        MissingCertificates = CertificatesNotInstalled,
        // The running state as Core names it; the central reads it from a rim node as Running.
        Active = Running
    }
}
