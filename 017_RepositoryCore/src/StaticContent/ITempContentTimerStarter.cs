/*
 * Declares starting timers for all stored temp content in one call, and for a single TempContent
 * item through a given timer provider and date time provider.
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
    public interface ITempContentTimerStarter
    {
        void StartTimersForAllTempContent();
        void CreateTimer(TempContent tempContent, ITempContentTimerProvider timerProvider, Garvovex.Sense.Common.IDateTimeProvider dateTimeProvider);
    }
}
