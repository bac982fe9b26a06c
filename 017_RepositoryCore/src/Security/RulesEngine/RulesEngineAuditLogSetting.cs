/*
 * Holds the evaluation audit-logging flag behind a reader-writer lock so that concurrent reads and
 * writes go through the lock. The lock is released on disposal.
 */
using System;
using System.Threading;
using Garvovex.Sense.ExtendedFramework.Extensions;

namespace Repository.Core.Security.RulesEngine
{
    internal class RulesEngineAuditLogSetting : IRulesEngineAuditLogSetting, IDisposable
    {
        private bool _disposed;
        private bool _isEvaluationAuditLoggingOn;

        private readonly ReaderWriterLockSlim _readerWriterLock = new ReaderWriterLockSlim();

        public bool IsEvaluationAuditLoggingOn
        {
            get { return _readerWriterLock.Read(() => _isEvaluationAuditLoggingOn); }

            set { _readerWriterLock.Write(() => _isEvaluationAuditLoggingOn = value); }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Repeat calls return early, so the lock is disposed only once.
            if (_disposed || !disposing) return;

            _disposed = true;

            _readerWriterLock.Dispose();
        }
    }
}
