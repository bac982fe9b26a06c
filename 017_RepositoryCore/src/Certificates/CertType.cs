namespace Repository.Core.Certificates
{
    /// <summary>
    /// The certificates of a node that the disk certificate store keeps: the root (certificate
    /// authority), the service (server) certificate and the client certificate.
    /// </summary>
    public enum CertType
    {
        Root,
        Service,
        Client
    }
}
