/*
 * Declares upload and delete of content library files, with libraries keyed by name. UploadFile
 * returns a string for one file. UploadFiles returns the ContentLibrary, takes a createLib flag
 * for whether a missing library may be created, and passes the library to an
 * Action<ContentLibrary> callback. Unlike app content, it has no keep-source or skip-validation
 * options.
 */
using System.Collections.Generic;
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
using System.Globalization;

namespace Repository.Core.StaticContent
{
    public interface IContentLibraryReferencesHandler
    {
        string UploadFile(UploadFileInfo info, string libname, bool overwrite);
        ContentLibrary UploadFiles(IEnumerable<UploadFileInfo> infos, string libname, bool overwrite, bool createLib, Action<ContentLibrary> propertySetDuringCreation);
        void DeleteContent(string libname, string relativePath);
    }
}
