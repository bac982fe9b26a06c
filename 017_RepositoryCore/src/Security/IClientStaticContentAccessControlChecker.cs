/*
 * Answers, for a requested file name, whether the request may proceed.
 */
using Repository.Core.StaticContent.Common;

namespace Repository.Core.Security
{
    public interface IClientStaticContentAccessControlChecker
    {
        bool AllowRequest(string fileName);
    }
}
