/*
 * Declares upload and delete of extension files, with extensions keyed by name. UploadFile returns
 * a string for one file. UploadFiles returns the Extension and mirrors the content library
 * version, with createLib and a callback. It adds a sourceIsZip flag, so one call can take either
 * loose files or a zip source.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Security;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Core.StaticContent.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Localization;

namespace Repository.Core.StaticContent
{
    public interface IExtensionReferencesHandler
    {
        string UploadFile(UploadFileInfo info, string libname, bool overwrite);
        Extension UploadFiles(IEnumerable<UploadFileInfo> infos, string libname, bool overwrite, bool createLib, bool sourceIsZip, Action<Extension> propertySetDuringCreation);
        void DeleteContent(string libname, string relativePath);
    }
}
