/*
 * Exports apps for a user context through three ExportApp overloads. Each takes lists of source
 * object, segment and internal ids and a skipData flag that defaults to false.
 */
using System;
using System.Collections.Generic;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;

namespace Repository.Core.Resource.Support
{
    public interface IAppExporter
    {
        Guid ExportApp(Guid appId, string appName, IEnumerable<Guid> srcObjIds, IEnumerable<Guid> segmentIds, IEnumerable<Guid> internalIds, IUserContext userContext, bool skipData = false);
        AppExportResponse Abort(Guid id, Guid token, IUserContext userContext);
        AppExportResponse ExportApp(Guid appId, Guid token, string appName, IEnumerable<Guid> srcObjIds, IEnumerable<Guid> segmentIds, IEnumerable<Guid> internalIds, IUserContext userContext, bool skipData = false);
        /// <summary>
        /// This overload puts appName before token, the reverse of the one above, and requires
        /// targetPath. Because Guid and string positions differ, argument order selects the
        /// overload.
        /// </summary>
        void ExportApp(Guid appId, string appName, Guid token, IEnumerable<Guid> srcObjIds, IEnumerable<Guid> segmentIds, IEnumerable<Guid> internalIds,
            IUserContext userContext, string targetPath, bool skipData = false);
        string GetAppPath(Guid appId, Guid exportTicketId, IUserContext userContext);
    }
}
