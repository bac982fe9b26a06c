/*
 * Picks the task behind an event, checking the reload, external program and user sync task
 * properties in that order and returning the first one set. An event with none of them causes an
 * internal server error exception.
 */
namespace Repository.Core.Repository.Helper
{
    using System;
    using System.Linq.Expressions;

    using Garvovex.Sense.Common;

    using Domain.Model;
    using Localization;

    internal class EventHelper : IEventHelper
    {
        public ITask GetTask(IEvent ev)
        {
            if (ev.ReloadTask != null)
            {
                return ev.ReloadTask;
            }

            if (ev.ExternalProgramTask != null)
            {
                return ev.ExternalProgramTask;
            }

            if (ev.UserSyncTask != null)
            {
                return ev.UserSyncTask;
            }

            throw Garvovex.Sense.Common.Exceptions.BackendException.InternalServerError(() => QRS.repository_core_repository_helper_eventhelper_task_not_found, null);
        }
    }
}
