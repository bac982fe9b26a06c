/*
 * Declares upload, delete and copy of an app's static content, each keyed by the app's Guid.
 * UploadFile returns a string for one file. UploadFiles returns the resulting AppContent and hands
 * it to an Action<AppContent> callback. Both take overwrite and keep-source flags, and extension
 * validation stays on unless skipFileExtensionValidation is passed as true. CopyAllContent copies
 * from a source app to a destination app and does not overwrite unless asked.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Repository.Core.Exceptions;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Core.StaticContent.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Security;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using System;
using System.Linq.Expressions;
using Repository.Localization;
using System.Reflection;

namespace Repository.Core.StaticContent
{
    public interface IAppContentReferencesHandler
    {
        string UploadFile(UploadFileInfo paths, Guid appId, bool overwrite, bool keepSourceFile, bool skipFileExtensionValidation = false);
        AppContent UploadFiles(IEnumerable<UploadFileInfo> infos, Guid appId, bool overwrite, bool keepSourceFiles, Action<AppContent> propertySetDuringCreation, bool skipFileExtensionValidation = false);
        void DeleteContent(Guid appId, string relativePath);
        AppContent CopyAllContent(Guid srcAppId, Guid dstAppId, bool overwrite = false);
    }
}
