/*
 * Declares timers for temp content. Start and Stop bracket the provider's life, and CreateTimer
 * schedules one content id with an expiry span. DeleteCallback receives the id as an object
 * together with the privileges, temp content repository and log manager. Dispose is declared
 * directly rather than through IDisposable.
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
    public interface ITempContentTimerProvider
    {
        void Start();
        void Stop();
        void CreateTimer(Guid id, TimeSpan expires);
        void DeleteCallback(object idObj, IPrivileges privileges, IModelRepository<Domain.Model.TempContent> tempContentRepository, IQSLogManager logManager);
        void Dispose();
    }
}
