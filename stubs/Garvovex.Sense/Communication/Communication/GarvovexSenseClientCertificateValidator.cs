// Stand-in for the maker's Garvovex.Sense.Communication.Communication client certificate check: a caller of a
// service-to-service endpoint must present a certificate that is within its validity and chains to a trusted root.
using System;
using System.Security.Cryptography.X509Certificates;

namespace Garvovex.Sense.Communication.Communication
{
    public interface IGarvovexSenseClientCertificateValidator
    {
        bool ValidateCertificate(X509Certificate2 certificate, out string statusDescription, out Exception validationException);
    }

    public class GarvovexSenseClientCertificateValidator : IGarvovexSenseClientCertificateValidator
    {
        public bool ValidateCertificate(X509Certificate2 certificate, out string statusDescription, out Exception validationException)
        {
            validationException = null;
            if (certificate == null)
            {
                statusDescription = "Client certificate missing";
                return false;
            }

            try
            {
                using (var chain = new X509Chain())
                {
                    // The node certificates come from the cluster's own root, which publishes no revocation lists.
                    chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                    if (chain.Build(certificate))
                    {
                        statusDescription = string.Empty;
                        return true;
                    }
                }
                statusDescription = "Client certificate not trusted";
            }
            catch (Exception ex)
            {
                validationException = ex;
                statusDescription = "Client certificate could not be validated";
            }
            return false;
        }
    }
}
