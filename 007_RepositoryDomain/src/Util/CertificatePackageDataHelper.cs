/*
 * Extension method that converts a CertificatePackageData into CertPackage.Data, passing the
 * client, server, service cluster and root values in that order.
 */
using static Garvovex.Sense.Common.Security.Certificates.CertPackage;

namespace Repository.Domain.Util
{
    using global::Repository.Domain.Model;

    public static class CertificatePackageDataHelper
    {
        public static Data Convert(this CertificatePackageData certPackageData) => new Data(
            certPackageData.Client,
            certPackageData.Server,
            certPackageData.ServiceCluster,
            certPackageData.Root);
    }
}
