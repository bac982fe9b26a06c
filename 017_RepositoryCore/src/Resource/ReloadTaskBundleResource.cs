/*
 * Creates and updates a reload task together with its composite and schema events, each change set
 * inside one call to the transaction utility. Adding always stores the task first and links every
 * event to the stored task. Updating may carry no task, in which case only the events are added,
 * updated or deleted. During an update two private helpers handle the event lists and append one
 * line per change to a message list shared with the caller. After the transaction, object name, id
 * and a success message are written into the request context's additional info when it exists.
 */
namespace Repository.Core.Resource
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Garvovex.Sense.Common.Logging;
    using global::Repository.Core.Repository.Common;
    using global::Repository.Core.Security.UserManagement;
    using global::Repository.Domain.Model;
    using global::Repository.Domain.Repository.Common;

    internal class ReloadTaskBundleResource : IReloadTaskBundleResource
    {
        private readonly IModelRepository<CompositeEvent> _compositeEventRepository;

        private readonly IModelRepository<ReloadTask> _reloadTaskRepository;

        private readonly IModelRepository<SchemaEvent> _schemaEventRepository;

        private readonly ITransactionUtility _transactionUtility;

        private readonly IUserContext _userContext;

        /// <summary>
        /// Adds events that have no ID yet and updates the rest, appending one message per event to
        /// updateBundleMessageList. The object id and name entries are overwritten on every pass,
        /// so after the loop they describe the last event's task.
        /// </summary>
        private void AddOrUpdateCompositeEvents(ReloadTaskChange bundle, ReloadTask task, List<string> updateBundleMessageList)
        {
            foreach (var compositeEvent in bundle.CompositeEvents)
            {
                if (_userContext.AdditionalInfo != null)
                {
                    // The event's own ReloadTask is read before a new event is linked to the task;
                    // when it is not set yet, the supplied task is used instead.
                    _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = (compositeEvent.ReloadTask ?? task)?.ID.ToString();
                    _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = (compositeEvent.ReloadTask ?? task)?.Name;
                }

                // An empty Guid marks a new event, which is identified, linked to task when one is
                // given, and added. An existing event keeps whatever ReloadTask it already has,
                // and only Identify and Update run on it.
                if (compositeEvent.ID == Guid.Empty)
                {
                    compositeEvent.Identify();
                    if (task != null)
                    {
                        compositeEvent.ReloadTask = task;
                    }
                    _compositeEventRepository.Add(compositeEvent);

                    updateBundleMessageList.Add(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Composite event. Reload task event with id '{0}' and name '{1}' was added",
                            compositeEvent.ID,
                            compositeEvent.Name));
                }
                else
                {
                    compositeEvent.Identify();
                    _compositeEventRepository.Update(compositeEvent);

                    updateBundleMessageList.Add(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Composite event. Reload task event with id '{0}' and name '{1}' was updated",
                            compositeEvent.ID,
                            compositeEvent.Name));
                }
            }
        }

        /// <summary>
        /// Applies the same add-or-update steps as the composite helper to schema events, with
        /// messages prefixed "Schema event".
        /// </summary>
        private void AddOrUpdateSchemaEvents(ReloadTaskChange bundle, ReloadTask task, List<string> updateBundleMessageList)
        {
            foreach (var schemaEvent in bundle.SchemaEvents)
            {
                if (_userContext.AdditionalInfo != null)
                {
                    _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = (schemaEvent.ReloadTask ?? task)?.ID.ToString();
                    _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = (schemaEvent.ReloadTask ?? task)?.Name;
                }

                if (schemaEvent.ID == Guid.Empty)
                {
                    schemaEvent.Identify();
                    if (task != null)
                    {
                        schemaEvent.ReloadTask = task;
                    }
                    _schemaEventRepository.Add(schemaEvent);

                    updateBundleMessageList.Add(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Schema event. Reload task event with id '{0}' and name '{1}' was added",
                            schemaEvent.ID,
                            schemaEvent.Name));
                }
                else
                {
                    schemaEvent.Identify();
                    _schemaEventRepository.Update(schemaEvent);

                    // After an update the entries are set again from the event's own ReloadTask,
                    // replacing the value written at the top of the loop.
                    if (_userContext.AdditionalInfo != null)
                    {
                        _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = schemaEvent.ReloadTask.ID.ToString();
                        _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = schemaEvent.ReloadTask.Name;
                    }

                    updateBundleMessageList.Add(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Schema event. Reload task event with id '{0}' and name '{1}' was updated",
                            schemaEvent.ID,
                            schemaEvent.Name));
                }
            }
        }

        public ReloadTaskBundleResource(
            ITransactionUtility transactionUtility,
            IModelRepository<ReloadTask> reloadTaskRepository,
            IModelRepository<CompositeEvent> compositeEventRepository,
            IModelRepository<SchemaEvent> schemaEventRepository, IUserContext userContext)
        {
            _transactionUtility = transactionUtility;
            _reloadTaskRepository = reloadTaskRepository;
            _compositeEventRepository = compositeEventRepository;
            _schemaEventRepository = schemaEventRepository;
            _userContext = userContext;
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, AuditActivityLog = true, UseCase = UseCase.ReloadTaskBundle_Add)]
        public ReloadTask AddBundle(ReloadTaskBundle bundle)
        {
            // The lambda captures task and reassigns it, so the name, id and return value below
            // come from the instance returned by the repository's Add rather than from
            // bundle.Task.
            var task = bundle.Task;
            _transactionUtility.RunInTransaction(() =>
            {
                task.Identify();
                // The task is stored before any event so each event can be linked to the stored
                // instance.
                task = _reloadTaskRepository.Add(task, true);
                foreach (var compositeEvent in bundle.CompositeEvents)
                {
                    compositeEvent.ReloadTask = task;
                    compositeEvent.Identify();
                    _compositeEventRepository.Add(compositeEvent);
                }

                foreach (var schemaEvent in bundle.SchemaEvents)
                {
                    schemaEvent.ReloadTask = task;
                    schemaEvent.Identify();
                    _schemaEventRepository.Add(schemaEvent);
                }
            });

            if (_userContext.AdditionalInfo != null)
            {
                _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = task.Name;
                _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = task.ID.ToString();
                _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(
                    CultureInfo.InvariantCulture,
                    "Reload task with id '{0}' and name '{1}' was added",
                    task.ID,
                    task.Name);
            }

            return task;
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, AuditActivityLog = true, UseCase = UseCase.ReloadTaskBundle_Update)]
        public ReloadTask UpdateBundle(ReloadTaskChange bundle)
        {
            // task may be null. In that case the task update is skipped, new events are added
            // without a task link, and the success message lists event changes instead.
            var task = bundle.Task;
            var updateBundleMessageList = new List<string>();
            _transactionUtility.RunInTransaction(() =>
            {

                if (task != null)
                {
                    task.Identify();
                    task = _reloadTaskRepository.Update(task, true);
                }

                // Composite events are handled before schema events, and both before deletions, so
                // an ID present in an event list and in a delete list ends up deleted. The
                // messages follow the same order.
                AddOrUpdateCompositeEvents(bundle, task, updateBundleMessageList);
                AddOrUpdateSchemaEvents(bundle, task, updateBundleMessageList);

                // The loop runs over a copied list of the IDs.
                foreach (var id in bundle.SchemaEventsToDelete.ToList())
                {
                    _schemaEventRepository.Delete(id);
                    updateBundleMessageList.Add(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Schema event. Reload task event with id '{0}' was deleted",
                            id));
                }

                foreach (var id in bundle.CompositeEventsToDelete.ToList())
                {
                    _compositeEventRepository.Delete(id);
                    updateBundleMessageList.Add(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Composite event. Reload task event with id '{0}' was deleted",
                            id));
                }
            });

            if (_userContext.AdditionalInfo != null)
            {
                // Example with no task, one schema event added and one composite event deleted:
                // the message is "Events updated: 'Schema event. ... was added, Composite event.
                // ... was deleted'". With no changes at all it is "Events updated: ''".
                if (task != null)
                {
                    _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = task.Name;
                    _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = task.ID.ToString();
                    _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(
                        CultureInfo.InvariantCulture,
                        "Reload task with id '{0}' and name '{1}' was updated",
                        task.ID,
                        task.Name);
                }
                else
                {
                    var updateMessage = string.Join(", ", updateBundleMessageList);
                    _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(
                        CultureInfo.InvariantCulture,
                        "Events updated: '{0}'",
                        updateMessage.Trim());
                }
            }

            return task;
        }
    }
}
