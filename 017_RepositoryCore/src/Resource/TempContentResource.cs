/*
 * Creates temporary content records. It validates the file name and lifetime, then builds a
 * TempContent with an expiration date, a cleaned file name, and storage and logical paths derived
 * from its id. The record is stored, with elevated privileges when the caller is anonymous. The
 * method then creates the content's local folder, starts an expiry timer and writes an audit
 * entry. The id has to exist before the name is cleaned, because truncation and both paths are
 * computed from it.
 */
using Repository.Core.Exceptions;
using Repository.Core.Logging;
using Repository.Core.Resource.Support;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Core.StaticContent;
using Repository.Domain.Repository.Common;
using Repository.Domain.Model;
using Repository.Localization;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Repository.Core.Resource
{
	internal class TempContentResource : ITempContentResource
	{
		private readonly IModelRepository<TempContent> _tempContentRepository;
		private readonly ITempContentTimerProvider _tempContentTimerProvider;
		private readonly IDateTimeProvider _dataTimeProvider;
		private readonly IStaticContentFolderUtil _staticContentFolderUtil;
		private readonly IFileSystem _fileSystem;
		private readonly IUserContext _userContext;
		private readonly IPrivileges _privileges;
		private readonly IQSLog _systemLog;
		private readonly IQSLog _auditLog;
		private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
		private const int MIN_EXPIRES_VALUE = 1;
		/// <summary>
		/// expires is in seconds and must lie in the inclusive range 1 to 86400; the default of 600
		/// means ten minutes.
		/// </summary>
		private const int MAX_EXPIRES_VALUE = 86400; // 24 hours

        public TempContentResource(IModelRepository<TempContent> tempContentRepository, ITempContentTimerProvider tempContentTimerProvider, IDateTimeProvider dataTimeProvider, IStaticContentFolderUtil staticContentFolderUtil, IFileSystem fileSystem, IUserContext userContext, IPrivileges privileges, IQSLogManager logManager)
		{
            _tempContentRepository = tempContentRepository;
			_tempContentTimerProvider = tempContentTimerProvider;
			_dataTimeProvider = dataTimeProvider;
			_staticContentFolderUtil = staticContentFolderUtil;
			_fileSystem = fileSystem;
			_userContext = userContext;
			_privileges = privileges;
            _auditLog = logManager.GetLogger(Facility.AuditActivity, _declaringType);
			_systemLog = logManager.GetLogger(Facility.Garvovex, _declaringType);
        }

        [RESTMethodLogging( Service = GarvovexService.Repository, ManualLogging = true )]
		public TempContent Create(string fileName, int expires = 600, bool serveOnce = false)
		{
			// Rejects null, blank or whitespace-only names and any name containing a character
			// from Path.GetInvalidFileNameChars.
			if (string.IsNullOrWhiteSpace(fileName) || fileName.IndexOfAny(Path.GetInvalidFileNameChars()) > -1)
            {
				throw new ValidationFailedException(new LocalizedResource(() => QRS.repository_core_resource_tempcontentresource_invalid_filename_parameter, "filename"));
			}

			if (expires < MIN_EXPIRES_VALUE || expires > MAX_EXPIRES_VALUE)
            {
				throw new ValidationFailedException(new LocalizedResource(() => QRS.repository_core_resource_tempcontentresource_parameter_must_be_in_interval, "expires", MIN_EXPIRES_VALUE, MAX_EXPIRES_VALUE));
			}

            // With the default of 600 this gives a ten-minute span, used for both ExpirationDate
            // and the timer.
            TimeSpan expiresTimespan = TimeSpan.FromSeconds(expires);

            TempContent tempContent = new TempContent
            {
				ServeOnce = serveOnce,
				ExpirationDate = _dataTimeProvider.UtcNow() + expiresTimespan,
				CachePolicy = CachePolicyEnum.Private,
				StaticContentDataType = StaticContentDataTypeEnum.TempContent
			};

            // Must run before ID is read for CleanFileName, DataLocation and LogicalPath below.
            tempContent.Identify();

            fileName = CleanFileName(fileName, tempContent.ID);

            tempContent.FileName = fileName;

			tempContent.DataLocation = _staticContentFolderUtil.GetTempContentDataLocationFilePath(tempContent.ID, fileName);

			tempContent.LogicalPath = _staticContentFolderUtil.GetTempContentLogicalPath(tempContent.ID, fileName);

			User currentUser = _userContext.CurrentRealUser();

			// Anonymous callers are recorded as the owner, and the store runs under elevated
			// privileges as the real user. The using block ends that elevation right after the
			// add.
			if (currentUser.IsAnonymous())
			{
				tempContent.AnonymousOwnerUserId = currentUser.UserId;
				using (_privileges.ElevatePrivileges().AsRealUser())
				{
					AddTempContent(ref tempContent);
				}
			}
			else
			{
				// After either branch, tempContent refers to the instance the repository returned,
				// and the later steps and the return value use it.
				AddTempContent(ref tempContent);
			}

			// A folder failure is only logged as a warning; the stored record, timer and audit
			// entry still go ahead.
			try
			{
				_fileSystem.CreateDirectory(_staticContentFolderUtil.GetLocalTempContentFolder(tempContent.ID));
			}
			catch (Exception exception)
			{
				_systemLog.Warn(new QrsLogData(_userContext), "There was an error creating the folder for " + tempContent.DataLocation, exception);
			}

            _tempContentTimerProvider.CreateTimer( tempContent.ID, expiresTimespan );
            
            // The message is passed as a lambda, so it is formatted only when the logger asks for
            // it.
            _auditLog.Info(
				new AuditLogData(AuditLogData.UserAction.Add, _userContext, tempContent.ID), () =>
					string.Format(CultureInfo.InvariantCulture, "Temporary content with path '{0}' and data location '{1}' was created. ServeOnce = {2}, ExpirationDate = {3}",
						tempContent.LogicalPath, tempContent.DataLocation, tempContent.ServeOnce, tempContent.ExpirationDate));

			return tempContent;
		}

		private string CleanFileName ( string fileName, Guid tempContentId )
		{
			// Remove control characters
			fileName = Regex.Replace(fileName, "([" + '\u0000' + "-" + '\u001F' + "]+|[" + '\u007F' + "-" + '\u009F' + "]+)", string.Empty);
			
			// A name made only of removed characters ends up empty and is replaced by a fixed
			// fallback name.
			if (string.IsNullOrEmpty(fileName))
			{
				fileName = "TempContentFileNameHadOnlyRestrictedChars";
			}

			// The name is then shortened if needed, relative to this content's own local temp
			// folder.
			return fileName.TruncateFileNameIfNeeded(_staticContentFolderUtil.GetLocalTempContentFolder(tempContentId));
		}

		private void AddTempContent( ref TempContent tempContent )
		{
			// Assigning through ref replaces the caller's variable with the repository's returned
			// instance.
			tempContent = _tempContentRepository.Add( tempContent );
		}
	}

}
