/*
 * Copies a reload task's script log into the temp folder under a fresh GUID token, and later hands
 * back the copy's path only to the user who made it. CopyFile records the token with the owner ID,
 * temp path and task name in a shared concurrent map. GetFilePath looks the token up, checks the
 * owner, writes an audit entry and returns the path, so CopyFile must run first.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Core.Security.UserManagement;
using Repository.Core.StaticContent.Common;
using Repository.Core.Logging;
using Repository.Localization;

namespace Repository.Core.Resource.Support
{
    internal class ReloadTaskScriptLogProvider : IReloadTaskScriptLogProvider
    {
        private readonly IQSLog _log;
        private readonly IQSLog _auditLog;
        private readonly IFileSystem _fileSystem;
        private readonly IFileDataLocationTranslator _fileDataLocationTranslator;
        /// <summary>
        /// Maps a token to (owner user ID, temp file path, display file name). It is a concurrent
        /// dictionary, so adds and lookups can run from separate threads without extra locking.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, Tuple<Guid, string, string>> _exportTokens = new ConcurrentDictionary<Guid, Tuple<Guid, string, string>>();

        public ReloadTaskScriptLogProvider(IQSLogManager logManager, IFileSystem fileSystem, IFileDataLocationTranslator fileDataLocationTranslator)
        {
            _log = logManager.GetLogger(Facility.REPOSITORY, GetType());
            _auditLog = logManager.GetLogger(Facility.AUDIT, GetType());
            _fileSystem = fileSystem;
            _fileDataLocationTranslator = fileDataLocationTranslator;
        }

        public Guid CopyFile(ReloadTask rt, string location, IUserContext userContext)
        {
            Guid token = Guid.NewGuid();
            // The temp file is named after the token, for example <temp folder>/<guid>.log, so
            // each copy gets its own file; the last FileCopy argument allows overwriting.
            string destination = (System.IO.Path.Combine(System.IO.Path.GetTempPath(), string.Format(CultureInfo.InvariantCulture, "{0}.log", token)));
            string source = _fileDataLocationTranslator.GetScriptLogLocationOnDisk(location);

            try
            {
                _fileSystem.FileCopy(source, destination, true);
            }
            catch (Exception ex)
            {
                // Any copy failure becomes an internal server error, and no token is recorded.
                throw BackendException.InternalServerError(() => QRS.repository_core_repository_failed_to_copy_file, ex);
            }
            string fileName = string.Format(CultureInfo.InvariantCulture, "{0}", rt.Name);
            _exportTokens.TryAdd(token, new Tuple<Guid, string, string>(userContext.CurrentUser().ID, destination, fileName));
            return token;
        }

        public string GetFilePath(Guid downloadTicketId, IUserContext userContext)
        {
            Tuple<Guid, string, string> downloadDetails;
            User currentUser = userContext.CurrentUser();
            // Fails both for an unknown token and for a token owned by another user. The caller
            // gets the same not-found error either way, and only the warning log tells the two
            // apart.
            if (!_exportTokens.TryGetValue(downloadTicketId, out downloadDetails) || downloadDetails.Item1 != currentUser.ID)
            {
                _log.WarnFormat(new QrsLogData(userContext), "Failed to validate download ticket {0} for reload task script log file {1}", downloadTicketId, downloadDetails != null ? "Unexpected user" : "Ticket not found");
                throw BackendException.NotFound(() => "Invalid token");
            }

            _auditLog.Info(new AuditLogData(AuditLogData.UserAction.Export, userContext, downloadTicketId), () => string.Format(CultureInfo.InvariantCulture, "Reload task script log file '{0}' ({0}:{1}) was copied for download by user '{2}' using ticket '{3}'", downloadDetails.Item3, currentUser.UserDirectory, currentUser.UserId, downloadTicketId));

            return downloadDetails.Item2;
        }
    }
}
