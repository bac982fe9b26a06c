/*
 * Schedules deletion of temporary content records when they expire. Start must be called before
 * CreateTimer, which sets up a one-shot timeout whose callback opens a work scope and deletes the
 * record by ID with security disabled. All timers get the token of one shared cancellation source,
 * so Stop or Dispose cancels that token for every pending timer. A later Start creates a fresh
 * source for new timers.
 */
using System;
using System.Threading;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Common.Timers;
using Garvovex.Sense.Logging;
using Repository.Core.Security;
using Repository.Domain.Repository.Common;

namespace Repository.Core.StaticContent
{
    public class TempContentTimerProvider : ITempContentTimerProvider, IDisposable
    {
        private readonly IWorkScope _workScope;
        private readonly Func<IOneShotTimer> _oneShotTimerProvider;
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Volatile so the flag written by Start or Stop is seen by CreateTimer and Stop on other
        /// threads.
        /// </summary>
        private volatile bool _isStarted;

        public TempContentTimerProvider(Func<IOneShotTimer> oneShotTimerProvider, IWorkScope workScope)
        {
            _workScope            = workScope;
            _oneShotTimerProvider = oneShotTimerProvider;
        }

        public void Start()
        {
            if (_isStarted)
                throw new InvalidOperationException("TempContentTimerProvider is already started");

            _isStarted               = true;
            _cancellationTokenSource = new CancellationTokenSource();
        }

        public void Stop()
        {
            if (_isStarted)
            {
                // Cancel comes before Dispose so timers holding the token see the cancellation;
                // clearing the field and the flag lets Start be called again.
                _cancellationTokenSource.Cancel();
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
                _isStarted               = false;
            }
        }

        public void CreateTimer(Guid id, TimeSpan expires)
        {
            if (!_isStarted)
                throw new InvalidOperationException("TempContentTimerProvider is not started");

            // The timer factory is called once for each content ID, and every timer gets the
            // current source's token.
            _oneShotTimerProvider().Timeout(
                () => WorkScopeCallback(id),
                expires, 
                _cancellationTokenSource.Token);
        }

        private void WorkScopeCallback(Guid id)
        {
            // Runs when the timer fires, so the privileges, repository and log manager are
            // resolved through the work scope at that time rather than when the timer was created.
            _workScope.Work<IPrivileges, IModelRepository<Domain.Model.TempContent>, IQSLogManager>((priv, tempContentRep, logManager) =>
                DeleteCallback(id, priv, tempContentRep, logManager));
        }

        /// <summary>
        /// The ID arrives as object and is unboxed to Guid; a non-Guid value throws inside the try
        /// and is logged like any other failure.
        /// </summary>
        public void DeleteCallback(object idObj, IPrivileges privileges, IModelRepository<Domain.Model.TempContent> tempContentRepository, IQSLogManager logManager)
        {
            using (privileges.DisableSecurity())
            {
                try
                {
                    var id = (Guid)idObj;
                    // The existence check means content that was deleted before the timeout is
                    // skipped without a warning.
                    if (tempContentRepository.ExistsByID(id))
                        tempContentRepository.Delete(id);
                }
                catch (Exception exc)
                {
                    // we are makeing a call in ThreadProc so I dont reraise exceptions
                    logManager.GetLogger(Facility.Repository, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType).Warn(
                        "There was an error deleting tempcontent with id=" + idObj + " when it timed out.", exc);
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed path stops the provider; no finalizer work is done.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                Stop();
        }
    }
}
