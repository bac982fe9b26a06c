/*
 * Deletes an app left behind by a failed import, waiting while a bulk save on that app is still
 * running. The constructor runs the first check at once. While the bulk tracker still lists the
 * app id, a one-shot timer re-runs the same check after the interval, and once no bulk operation
 * is listed the app is deleted. Each check runs inside the work scope's WorkDisabled call, which
 * supplies the app repository and the timer provider.
 */
using System;
using System.Reflection;
using System.Threading;
using Garvovex.Sense.Common.Timers;
using Garvovex.Sense.Logging;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource.Support
{
    public class ImportPurger : IImportPurger
    {
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
        private readonly Guid _id;
        private readonly TimeSpan _interval;
        private readonly IBulkTracker _bulkTracker;
        private readonly ISecurityWorkScope _workScope;
        private readonly IQSLog _log;

        public ImportPurger(Guid id, TimeSpan interval,
            IBulkTracker bulkTracker,
            ISecurityWorkScope workScope,
            IQSLogManager logManager)
        {
            _id = id;
            _interval = interval;
            _bulkTracker = bulkTracker;
            _workScope = workScope;
            _log = logManager.GetLogger(Facility.Repository, _declaringType);
            TimeOutCallback();
        }

        private void CreateTimer(TimeSpan timerSpan, Func<IOneShotTimer> oneShotTimerProvider)
        {
            // Each wait takes a fresh one-shot timer from the provider, and the timer cannot be
            // cancelled because CancellationToken.None is passed.
            oneShotTimerProvider.Invoke()
                .Timeout(TimeOutCallback, timerSpan, CancellationToken.None);
        }

        private void TimeOutCallback()
        {
            try
            {
                _workScope.WorkDisabled((IModelRepository<App> appRepository, Func<IOneShotTimer> oneShotTimerProvider) =>
                {
                    if (_bulkTracker.HasOngoingBulkOperations(_id))
                    {
                        _log.Debug($"There is an ongoing  bulk save operation the app {_id.ToString()} it will be deleted when this operation is finished since the import failed");
                        CreateTimer(_interval, oneShotTimerProvider);
                    }
                    else
                    {
                        appRepository.Delete(_id);
                    }
                });
            }
            catch (Exception ex)
            {
                // Any exception ends the cycle: it is logged as a warning, no new timer is
                // scheduled, and the app is left in place.
                _log.Warn($"There was an error deleting the app {_id.ToString()} after a failed import", ex);
            }

        }
    }
}
