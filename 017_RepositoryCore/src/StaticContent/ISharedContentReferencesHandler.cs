/*
 * Declares upload and delete of shared content files keyed by the shared content's Guid.
 * UploadFile returns a string for one file. UploadFiles returns the SharedContent and passes it to
 * an Action<SharedContent> callback. Unlike library and extension uploads, there is no createLib
 * flag, and unlike app content, no keep-source or skip-validation options.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using JetBrains.Annotations;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;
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
    public interface ISharedContentReferencesHandler
    {
        string UploadFile(UploadFileInfo info, Guid sharedContentId, bool overwrite);
        SharedContent UploadFiles(IEnumerable<UploadFileInfo> infos, Guid sharedContentId, bool overwrite, Action<SharedContent> propertySetDuringCreation);
        void DeleteContent(Guid sharedContentId, string relativePath);
    }
}
