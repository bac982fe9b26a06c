/*
 * Maps file extensions to ResourceType values (MIME type, binary flag and extra headers) built
 * from the FileExtension records and their MimeType. Initialize loads the table and then
 * subscribes to FileExtension and MimeType changes. Each such change calls Trig on a
 * DelayedTrigger that was built with a 1000 ms delay and LoadMimeTypes as its action. A
 * ReaderWriterLockSlim lets GetResourceType calls read concurrently, while a reload rebuilds the
 * dictionary under the write lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Garvovex.Sense.Common.Triggers;
using Garvovex.Sense.Logging;
using Repository.Core.Repository.Notification;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.StaticContent.Common
{
	public interface IResourceTypeHandler
	{
		ResourceType GetResourceType(string extension);
		void Initialize();
	}

	internal sealed class ResourceTypeHandler : Loggable, IResourceTypeHandler, IDisposable
	{
		/// <summary>
		/// Milliseconds, passed to the DelayedTrigger as its delay.
		/// </summary>
		private const int PENDING_MIMETYPE_CHANGES_DELAY = 1000;

		private readonly ISecurityWorkScope _workScope;
		private readonly IChangeMonitor _changeMonitor;
		private readonly Dictionary<string, ResourceType> _resourceTypes;
		private readonly ReaderWriterLockSlim _lock;
		private readonly DelayedTrigger _pendingMimeTypeChangesTrigger;

		public ResourceTypeHandler(ISecurityWorkScope workScope, IChangeMonitor changeMonitor, IQSLogManager logManager) 
            : base(Facility.RepositoryServiceContentLibrary, logManager)
		{
			_workScope = workScope;
			_changeMonitor = changeMonitor;
			// Keys compare case-insensitively, so "PNG" and "png" resolve to the same entry.
			_resourceTypes = new Dictionary<string, ResourceType>(StringComparer.OrdinalIgnoreCase);
			_lock = new ReaderWriterLockSlim();
			_pendingMimeTypeChangesTrigger = new DelayedTrigger(CancellationToken.None, TimeSpan.FromMilliseconds(PENDING_MIMETYPE_CHANGES_DELAY), LoadMimeTypes);
		}

		private void OnEntityChanged(object sender, EntityChangedEventArgs e)
		{
			// Only the two entity types that feed the table cause a reload; other notifications
			// are ignored.
			if (e.ChangeInfo.EntityType == typeof(FileExtension) || e.ChangeInfo.EntityType == typeof(MimeType))
			{
				_pendingMimeTypeChangesTrigger.Trig();
			}
		}

		public void Initialize()
		{
			// Loads first, so lookups work as soon as Initialize returns; later edits reach the
			// table through OnEntityChanged.
			LoadMimeTypes();
			_changeMonitor.RegisterEntityChangedEventHandler(new[] { typeof(FileExtension), typeof(MimeType) }, OnEntityChanged);
		}

		private void LoadMimeTypes()
		{
			_workScope.WorkDisabled((IModelRepository<FileExtension> fileExtensionRepository) =>
			{
				//load the data from the database
				var fileExlist = fileExtensionRepository.GetAll(null, false, (long)SecurityActions.All, x => x.MimeType).ToList();

				//unload the previous types
				_lock.EnterWriteLock();
				// The database query above runs before the write lock is taken, so readers wait
				// only while the dictionary is rebuilt, not during the query.
				try
				{
					// The table is cleared and refilled, so a record that fails below is missing
					// after the reload rather than kept from the previous load.
					_resourceTypes.Clear();
					foreach (var fileExtension in fileExlist)
					{
						try
						{
							// For example, AdditionalHeaders "X-A:1,X-B" gives {X-A: "1", X-B:
							// ""}; with "a:b:c" only "b" is kept as the value; a repeated header
							// name makes ToDictionary throw, and the catch below logs it and skips
							// that extension.
							var headers = string.IsNullOrEmpty(fileExtension.MimeType.AdditionalHeaders)
								? null
								: fileExtension.MimeType.AdditionalHeaders.Split(',')
											   .Select(x => x.Split(':'))
											   .ToDictionary(x => x[0], x => x.Length > 1 ? x[1] : string.Empty);
							// When two records share a name (ignoring case), the first one read is
							// kept and the later ones are only logged.
							if (!_resourceTypes.ContainsKey(fileExtension.Name))
							{
								_resourceTypes.Add(fileExtension.Name, new ResourceType(fileExtension.MimeType.Mime, fileExtension.MimeType.Binary, headers));
							}
							else
							{
								Log.Error($"File extension {fileExtension.Name} was already registered");
							}
						}
						catch (Exception ex)
						{
							// Caught per extension, so one bad record does not abort the rest of
							// the reload.
							Log.Error($"Error reading mime type for file extension {fileExtension.Name} from database", ex);
						}
					}
				}
				finally
				{
					_lock.ExitWriteLock();
				}
			});
		}

		public ResourceType GetResourceType(string extension)
		{
			_lock.EnterReadLock();
			try
			{
				// TrimStart removes every leading dot, so ".txt", "..txt" and "txt" find the same
				// entry; an unknown extension returns null, and a null extension throws.
				return _resourceTypes.TryGetValue(extension.TrimStart('.'), out var result) ? result : null;
			}
			finally
			{
				_lock.ExitReadLock();
			}
		}

		public void Dispose()
		{
			_lock.Dispose();
			_pendingMimeTypeChangesTrigger.Dispose();
		}
	}
}
