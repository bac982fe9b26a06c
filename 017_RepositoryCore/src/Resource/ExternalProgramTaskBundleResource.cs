/*
 * Saves an external program task together with its composite and schema events as one unit,
 * running every repository call inside a single delegate passed to the transaction utility.
 * AddBundle creates the task and all its events. UpdateBundle first updates the task if one is
 * supplied, then adds or updates events through the two private helpers, and then deletes the
 * listed events. The helpers add their messages to a list owned by UpdateBundle, which uses the
 * joined list as its success text only when no task was sent. After the transaction returns, both
 * public methods write the object name, ID and a success message into the user context's
 * additional info, if that dictionary exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Logging;
using Repository.Core.Repository.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Core.Security.UserManagement;

namespace Repository.Core.Resource
{
    internal class ExternalProgramTaskBundleResource : IExternalProgramTaskBundleResource
    {
        private readonly IModelRepository<CompositeEvent> _compositeEventRepository;
        private readonly IModelRepository<ExternalProgramTask> _externalProgramTaskRepository;
        private readonly IModelRepository<SchemaEvent> _schemaEventRepository;
        /// <summary>
        /// Each public method passes its repository work to this utility as one delegate, so the
        /// task and event writes of a call share a transaction.
        /// </summary>
        private readonly ITransactionUtility _transactionUtility;
        private readonly IUserContext _userContext;

        /// <summary>
        /// The constructor only stores the injected dependencies and does not check them for null.
        /// </summary>
        public ExternalProgramTaskBundleResource(
            ITransactionUtility transactionUtility,
            IModelRepository<ExternalProgramTask> externalProgramTaskRepository,
            IModelRepository<CompositeEvent> compositeEventRepository,
            IModelRepository<SchemaEvent> schemaEventRepository,
            IUserContext userContext)
        {
            _transactionUtility = transactionUtility;
            _externalProgramTaskRepository = externalProgramTaskRepository;
            _compositeEventRepository = compositeEventRepository;
            _schemaEventRepository = schemaEventRepository;
            _userContext = userContext;
        }

        [RESTMethodLogging(UseCase = UseCase.AddExternalProgramTaskBundle, Service = GarvovexService.EventService,
            AuditActivityLog = true)]
        public ExternalProgramTask AddBundle(ExternalProgramTaskBundle bundle)
        {
            // The captured variable is reassigned inside the delegate, so code after the
            // transaction sees the instance returned by the repository.
            var task = bundle.Task;
            _transactionUtility.RunInTransaction(() =>
            {
                // Identify is called before Add on the task and on every event, so whatever it
                // sets is already on the object when the repository receives it.
                task.Identify();
                // The task returned by Add, not the input object, is assigned to each event below,
                // so every event references the stored task.
                task = _externalProgramTaskRepository.Add(task, true);
                foreach (var item in bundle.CompositeEvents)
                {
                    item.ExternalProgramTask = task;
                    item.Identify();
                    _compositeEventRepository.Add(item, false);
                }
                foreach (var item in bundle.SchemaEvents)
                {
                    item.ExternalProgramTask = task;
                    item.Identify();
                    _schemaEventRepository.Add(item, false);
                }
            });
            // This runs only after RunInTransaction returns normally. When AdditionalInfo is null,
            // nothing is recorded for auditing.
            if (_userContext.AdditionalInfo != null)
            {
                _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = task.Name;
                _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = task.ID.ToString();
                _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] =
                    String.Format(System.Globalization.CultureInfo.InvariantCulture, "External program task with id '{0}' and name '{1}' was added", task.ID,
                        task.Name);
            }
            return task;
        }

        [RESTMethodLogging(UseCase = UseCase.UpdateExternalProgramTaskBundle, Service = GarvovexService.EventService,
            AuditActivityLog = true)]
        public ExternalProgramTask UpdateBundle(ExternalProgramTaskChange bundle)
        {
            // The task may be null. In that case only events are added, updated or deleted, and
            // the method returns null.
            var task = bundle.Task;
            var updateBundleMessageList = new List<string>();
            _transactionUtility.RunInTransaction(() =>
            {
                if (task != null)
                {
                    task.Identify();
                    task = _externalProgramTaskRepository.Update(task, true);
                }
                // Adds and updates run before deletes, so an event that is both listed for change
                // and listed for deletion is removed in the end.
                AddOrUpdateCompositeEvents(bundle, task, updateBundleMessageList);
                AddOrUpdateSchemaEvents(bundle, task, updateBundleMessageList);
                // ToList takes a snapshot of the deletion list before any repository call runs.
                // The item itself is formatted into the message.
                foreach (var item in bundle.SchemaEventsToDelete.ToList())
                {
                    _schemaEventRepository.Delete(item);
                    updateBundleMessageList.Add(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Schema event. External program task event with id '{0}' was deleted", item));
                }
                foreach (var item in bundle.CompositeEventsToDelete.ToList())
                {
                    _compositeEventRepository.Delete(item);
                    updateBundleMessageList.Add(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Composite event. External program task event with id '{0}' was deleted", item));
                }
            });
            if (_userContext.AdditionalInfo != null)
            {
                // When a task was sent, the success text names only the task, and the event
                // messages are discarded.
                if (task != null)
                {
                    _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = task.Name;
                    _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = task.ID.ToString();
                    _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] =
                        String.Format(System.Globalization.CultureInfo.InvariantCulture, "External program task with id '{0}' and name '{1}' was updated",
                            task.ID, task.Name);
                }
                else
                {
                    // For example, one added and one deleted event give two messages joined as
                    // "first, second", which is trimmed and placed after the prefix.
                    var message = String.Join(", ", updateBundleMessageList);
                    _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = String.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        "Events updated: '{0}",
                        message.Trim());
                }
            }
            return task;
        }

        /// <summary>
        /// For each composite event, this records the event's current owning task in
        /// AdditionalInfo, so the last event that has a task sets the final values. It then adds
        /// the event if it is new and updates it otherwise, adding one message per event.
        /// </summary>
        private void AddOrUpdateCompositeEvents(ExternalProgramTaskChange bundle, ExternalProgramTask task, List<string> updateBundleMessageList)
        {

                foreach (var item in bundle.CompositeEvents)
                {
                    if (_userContext.AdditionalInfo != null && item.ExternalProgramTask != null)
                    {
                        _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = item.ExternalProgramTask.ID.ToString();
                        _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = item.ExternalProgramTask.Name;
                    }
                    // An empty Guid marks the event as new. Only new events are attached to the
                    // updated task; existing events keep the ExternalProgramTask they arrived
                    // with.
                    if (item.ID == Guid.Empty)
                    {
                        item.Identify();
                        // With no task in the change, a new event keeps whatever
                        // ExternalProgramTask reference it already carried.
                        if (task != null)
                        {
                            item.ExternalProgramTask = task;
                        }
                        _compositeEventRepository.Add(item, false);
                        // The message is formatted after Identify and Add, so it shows the item's
                        // ID and name as they are at that point.
                        updateBundleMessageList.Add(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Composite event. External program task event with id '{0}' and name '{1}' was added", item.ID, item.Name));
                    }
                    else
                    {
                        item.Identify();
                        _compositeEventRepository.Update(item, false);
                        updateBundleMessageList.Add(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Composite event. External program task event with id '{0}' and name '{1}' was updated", item.ID, item.Name));
                    }
                }
        }

        /// <summary>
        /// This mirrors the composite-event helper for schema events: it records the owning task,
        /// adds events whose ID is empty, updates the rest and adds one message per event.
        /// </summary>
        private void AddOrUpdateSchemaEvents(ExternalProgramTaskChange bundle, ExternalProgramTask task, List<string> updateBundleMessageList)
        {
                foreach (var item in bundle.SchemaEvents)
                {
                    if (_userContext.AdditionalInfo != null && item.ExternalProgramTask != null)
                    {
                        _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = item.ExternalProgramTask.ID.ToString();
                        _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = item.ExternalProgramTask.Name;
                    }
                    if (item.ID == Guid.Empty)
                    {
                        item.Identify();
                        if (task != null)
                        {
                            item.ExternalProgramTask = task;
                        }
                        _schemaEventRepository.Add(item, false);
                        updateBundleMessageList.Add(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Schema event. External program task event with id '{0}' and name '{1}' was added", item.ID, item.Name));
                    }
                    else
                    {
                        item.Identify();
                        _schemaEventRepository.Update(item, false);
                        // For an updated schema event, this writes the owning task's ID and name a
                        // second time, after the Update call.
                        if (_userContext.AdditionalInfo != null)
                        {
                            _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = item.ExternalProgramTask.ID.ToString();
                            _userContext.AdditionalInfo["X-Garvovex-ObjectName"] = item.ExternalProgramTask.Name;
                        }
                        updateBundleMessageList.Add(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Schema event. External program task event with id '{0}' and name '{1}' was updated", item.ID, item.Name));
                    }
                }
            }
    }
}
