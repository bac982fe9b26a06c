namespace Repository.Core.Certificates
{
    /// <summary>
    /// The certificates of a node that the disk certificate store keeps: the root (certificate
    /// authority), the service (server) certificate and the client certificate; an export with the
    /// secrets key also carries the service cluster certificate, which that key is derived from.
    /// </summary>
    public enum CertType
    {
        Root,
        Service,
        Client,
        ServiceCluster
    }
}
