/*
 * Declares lookup of the default FileExtensionWhiteList for a ContentLibraryType. Callers pass
 * only the type, so any caching stays inside the implementation.
 */
using System;
using JetBrains.Annotations;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Ioc;
using Repository.Core.Repository.Notification;
using Repository.Core.Security;
using Repository.Core.Seeding;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.StaticContent
{
    public interface IDefaultFileExtensionWhiteListCache
    {
        FileExtensionWhiteList Get(ContentLibraryType libraryType);
    }
}
