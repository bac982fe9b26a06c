/*
 * Re-creates expiry timers for every stored temporary content record. StartTimersForAllTempContent
 * returns immediately. A new thread loads all records inside a security-disabled work scope and
 * passes each one to CreateTimer, which turns the record's expiration date into a remaining delay
 * for the timer provider.
 */
using System;
using System.Linq;
using System.Threading;
using Garvovex.Sense.Common.Security;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.StaticContent
{
    public class TempContentTimerStarter : ITempContentTimerStarter
    {
        private readonly ISecurityWorkScope _workScope;
        private readonly Func<ThreadStart, IThreadWrapper> _newThread;

        public TempContentTimerStarter(ISecurityWorkScope workScope, Func<ThreadStart, IThreadWrapper> newThread)
        {
            _workScope     = workScope;
            _newThread     = newThread;
        }

        public void StartTimersForAllTempContent()
        {
            // ToList materialises every record before any timer is created, so the repository
            // query completes first.
            _newThread(() =>
            {
                _workScope.WorkDisabled<IModelRepository<TempContent>, ITempContentTimerProvider, Garvovex.Sense.Common.IDateTimeProvider>(
                    (tempContentRepository, timerProvider, dateTimeProvider) =>
                        tempContentRepository
                            .GetAll()
                            .ToList()
                            .ForEach(tempContent =>
                                {
                                    CreateTimer(tempContent, timerProvider, dateTimeProvider);
                                })
                    );
            }).Start();
        }

        public void CreateTimer(TempContent tempContent, ITempContentTimerProvider timerProvider, Garvovex.Sense.Common.IDateTimeProvider dateTimeProvider)
        {
            // Example: a record expiring at 10:05 with UtcNow at 10:00 gives 5 minutes. An already
            // expired record gives a negative span, which is clamped to zero so no negative delay
            // reaches the provider.
            var tempContentTimeout = tempContent.ExpirationDate - dateTimeProvider.UtcNow();
            timerProvider.CreateTimer(tempContent.ID, tempContentTimeout < TimeSpan.Zero ? TimeSpan.Zero : tempContentTimeout);
        }
    }
}
