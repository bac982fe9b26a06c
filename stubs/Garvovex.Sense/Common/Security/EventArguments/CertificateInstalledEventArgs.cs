// Stand-in for the maker's Garvovex.Sense.Common.Security.EventArguments.CertificateInstalledEventArgs: raised
// once a certificate package has been installed on the node.
using System;

namespace Garvovex.Sense.Common.Security.EventArguments
{
    public class CertificateInstalledEventArgs : EventArgs
    {
    }
}
