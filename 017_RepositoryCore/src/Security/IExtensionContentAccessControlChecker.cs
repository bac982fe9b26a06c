/*
 * Declares the same single file-name check as IClientStaticContentAccessControlChecker, under a
 * distinct interface type, so the two are not interchangeable.
 */
using System.Linq;
using Garvovex.Sense.Common.Exceptions;
using Repository.Core.StaticContent.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Localization;

namespace Repository.Core.Security
{
    public interface IExtensionContentAccessControlChecker
    {
        bool AllowRequest(string fileName);
    }
}
