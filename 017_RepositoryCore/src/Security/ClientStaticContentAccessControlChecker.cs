/*
 * Grants every client static content request, because AllowRequest ignores the file name and
 * returns true.
 */
using Repository.Core.StaticContent.Common;

namespace Repository.Core.Security
{
    public class ClientStaticContentAccessControlChecker : IClientStaticContentAccessControlChecker
    {
        public bool AllowRequest(string fileName)
        {
            return true;
        }
    }
}
