/*
 * Coordinates which node performs initial startup work through a lock table in the repository
 * PostgreSQL database, keyed by a lock name and this node's host name. TryTakeLock creates the
 * table on first use, returns early if this node already holds an active lock, and otherwise
 * inserts a lock, reporting the holder's name when another node got there first. Creating the
 * table also writes a resume marker file in the repository folder, and InactivateLock deletes it,
 * so ResumeInitial is true between those two points, including across restarts. For other database
 * types, each public lock call returns false without querying the database.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using Garvovex.Sense.Communication;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Repository.Core.Database.Information;
using Repository.Core.Database.QuerySupport;

namespace Repository.Core.Database
{
	internal class StartupLock : StartupLockQuerySupport, IStartupLock
	{
		private const string RESUME_FILE_NAME = ".resumeinitialstartup";
		public const string LOCK_TABLE_NAME = "_locktable";
		
		private readonly ILocalHostInfoPersistence _localHostInfoPersistence;
		private readonly string _lockName;
		/// <summary>
		/// Filled lazily by LocalHostname and kept from then on; it stays null while the host info
		/// cannot be read.
		/// </summary>
		private string _localHostname;
		private readonly string _resumeFilePath;

		public StartupLock(IQSLogManager logManager, IRepositoryDatabaseInformation databaseInformation, ISystemFolderInformation systemFolderInformation, ILocalHostInfoPersistence localHostInfoPersistence, string lockName) :
			base(logManager, databaseInformation)
		{
			_lockName = lockName;
			InitialCreation = false;
			_resumeFilePath = Path.Combine(systemFolderInformation.GetRepositoryFolder(), RESUME_FILE_NAME);
			_localHostInfoPersistence = localHostInfoPersistence;
		}

		/// <summary>
		/// True only in the instance whose CreateLockTable call returned Ok.
		/// </summary>
		public bool InitialCreation { get; private set; }
		public bool ResumeInitial => File.Exists(_resumeFilePath);
		
		/// <summary>
		/// Repeats the persistence lookup on each access until one succeeds; after that, the cached
		/// name is returned.
		/// </summary>
		private string LocalHostname
		{
			get
			{
				if (_localHostname == null && _localHostInfoPersistence.TryGetLocalHostInfo(out LocalHostInfo localHostInfo))
				{
					_localHostname = localHostInfo.Hostname;
				}

				return _localHostname;
			}
		}

		private void CreateTable()
		{
			if (DatabaseInformation.DatabaseType != DatabaseType.PostgreSql)
			{
				return;
			}
			
			// Checked first so an existing table is not created again. The Exists case below
			// covers a table that appears between this check and the create, logging instead of
			// failing.
			if (LockTableExists())
			{
				return;
			}
			
			PgOperationResult operationResult = CreateLockTable();

			switch (operationResult.ErrorCode)
			{
				case PgErrorCode.Ok:
					// Only the node that actually created the table sets InitialCreation and
					// writes the resume file.
					InitialCreation = true;
					CreateResumeFile();
					_log.Info("Lock table was created successfully");
					break;
				case PgErrorCode.Exists:
					_log.Info("The lock table exists");
					break;
				case PgErrorCode.ConnectionError:
					_log.Error(Format.AsInvariant($"Error connecting to Garvovex Sense Database Service:{operationResult.Message}"));
					throw new InvalidOperationException("Error connecting to Garvovex Sense Database Service. See Message for more info.", new InvalidOperationException(operationResult.Message));
				default:
					_log.Error(Format.AsInvariant($"Creation on the lock table failed: {operationResult.Message}"));
					throw new InvalidOperationException("Creation on the lock table failed: See Message for more info.", new InvalidOperationException(operationResult.Message));
			}
		}
		
		private bool LockTableExists()
		{
			return DatabaseInformation.DatabaseType == DatabaseType.PostgreSql && ProcessResult("Lock table existance check", TableExists(LOCK_TABLE_NAME));
		}

		public bool TryTakeLock(out string nodeLockedByName)
		{
			// The out value is this node's name unless another node turns out to hold the lock.
			// When no host name is known, it is null and the method returns false.
			nodeLockedByName = LocalHostname;
			if (nodeLockedByName == null)
			{
				return false;
			}
			
			if (DatabaseInformation.DatabaseType == DatabaseType.PostgreSql)
			{
				CreateTable();

				// A lock this node already holds counts as success without inserting again.
				if (ActiveLockExistsForNode())
				{
					_log.Info("There is already a lock for this node");
					return true;
				}

				PgOperationResult result = TakeLock(_lockName, nodeLockedByName);

				if (result.ErrorCode == PgErrorCode.Ok)
				{
					// Once this node holds the lock, inactive lock rows for the same name are
					// cleared.
					RemoveInactiveLocks(_lockName);
				}
				else if (result.ErrorCode == PgErrorCode.UniqueViolation)
				{
					// Another node got lock before us
					ReadLockNodeName(_lockName, out nodeLockedByName);
				}

				return ProcessResult("Try take lock", result);
			}

			return false;
		}

		public bool InactivateLock()
		{
			if (DatabaseInformation.DatabaseType == DatabaseType.PostgreSql && LockTableExists())
			{
				// The resume file is removed before the lock is inactivated, and a failed removal
				// is only logged.
				RemoveResumeFile();
				return ProcessResult("Inactivate lock", InactivateLock(_lockName));
			}
			
			return false;
		}

		public bool ActiveLockExistsForNode()
		{
			return DatabaseInformation.DatabaseType == DatabaseType.PostgreSql && LockTableExists() && ProcessResult("Lock existance check", ActiveLockExistsForNode(_lockName, LocalHostname));
		}

		public bool RemoveActiveLock()
		{
			try
			{
				// Any exception, including one from the table check, is logged and turned into
				// false.
				if (DatabaseInformation.DatabaseType == DatabaseType.PostgreSql && LockTableExists())
				{
					return ProcessResult("Removal of active lock", RemoveActiveLocksForNode(_lockName, LocalHostname));
				}
			}
			catch (Exception exception)
			{
				_log.Error("Failed to remove active lock.", exception);
			}

			return false;
		}

		public bool InactiveLockExists()
		{
			return DatabaseInformation.DatabaseType == DatabaseType.PostgreSql && LockTableExists() && ProcessResult("Inactive lock existance check", InactiveLockExists(_lockName));
		}

		private void CreateResumeFile()
		{
			if (File.Exists(_resumeFilePath))
			{
				return;
			}

			FileStream resumeFile = null;
			
			try
			{
				// File.Create returns an open stream, which is disposed right after so only the
				// empty file remains. A creation failure is logged, not thrown.
				resumeFile = File.Create(_resumeFilePath);
			}
			catch (Exception ex)
			{
				_log.Error(string.Format(CultureInfo.InvariantCulture, "Failed to create resume file with path: {0}", _resumeFilePath), ex);
			}
			
			resumeFile?.Dispose();
		}

		private void RemoveResumeFile()
		{
			// A missing file is skipped; a failed delete is logged with a request to remove the
			// file by hand.
			try
			{
				if (!File.Exists(_resumeFilePath))
				{
					return;
				}

				File.Delete(_resumeFilePath);
			}
			catch (Exception ex)
			{
				_log.Error(string.Format(CultureInfo.InvariantCulture, "Failed to delete resume file with path: {0}. Please remove it manually and restart service", _resumeFilePath), ex);
			}
		}
	}
}
