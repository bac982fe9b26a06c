/*
 * Keeps the change notifier's MQ listeners in line with the stored
 * MqChangeNotificationRegistration entities. The constructor subscribes to change monitor events
 * for that entity type. Each such event, or an external RefreshListenersAsync call, starts a
 * background refresh. With elevated security, the refresh full-outer-joins stored registrations
 * against current listeners using the listener equality comparer. It registers a listener for each
 * unmatched registration and unregisters each unmatched listener. The _isRefreshing flag lets one
 * refresh run at a time, and requests arriving during a run are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Garvovex.Sense.Common;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Localization;

namespace Repository.Core.Repository.Notification
{
    internal class MqChangeNotificationManager : IMqChangeNotificationManager
    {
        private readonly IChangeNotifier _changeNotifier;
        private readonly IChangeNotificationListenerFactory _listenerFactory;
        private readonly ISecurityWorkScope _workScope;
        private readonly IQSLog _log;
        /// <summary>
        /// This flag is read outside the lock as a quick exit and checked again under _refreshLock
        /// before it is set. It is cleared in finally, so a failed refresh does not block later
        /// ones.
        /// </summary>
        private bool _isRefreshing;
        private readonly object _refreshLock = new object();

        public MqChangeNotificationManager(IQSLogManager logManager, IChangeMonitor changeMonitor, IChangeNotifier changeNotifier, IChangeNotificationListenerFactory listenerFactory, ISecurityWorkScope workScope)
        {
            _changeNotifier = changeNotifier;
            _listenerFactory = listenerFactory;
            _workScope = workScope;
            _log = logManager.GetLogger(Garvovex.Sense.Logging.Facility.QRSMessageBusManager, GetType());
            changeMonitor.RegisterEntityChangedEventHandler(new[] { typeof(MqChangeNotificationRegistration) }, ChangeMonitor_EntityChanged);
        }

        // Called by Change Monitor when MqChangeNotificationRegistration has changed.
        private void ChangeMonitor_EntityChanged(object sender, EntityChangedEventArgs e)
        {
            if (e.ChangeInfo.EntityType == typeof(MqChangeNotificationRegistration))
            {
                RefreshListenersAsync();
            }
        }

        public void RefreshListenersAsync()
        {
            // This is fire-and-forget: the caller does not wait, and RefreshListeners catches and
            // logs its own exceptions.
            System.Threading.Tasks.Task.Run(() => RefreshListeners());
        }

        private void RefreshListeners()
        {
            if (_isRefreshing)
                return;

            lock (_refreshLock)
            {
                if (_isRefreshing)
                    return;

                _isRefreshing = true;
            }

            try
            {
                // Waits 500 ms before reading registrations, so the repository is queried after
                // the triggering change's transaction can complete.
                Thread.Sleep(500); //Temp fix to wait for DB transaction to complete before trying to register MQ listeners

                _workScope.WorkElevated((IModelRepository<MqChangeNotificationRegistration> mqRegistrationRepository) =>
                {
                    int added;
                    int removed;
                    // Passes repeat until one adds and removes nothing, so registrations changed
                    // during a pass are picked up by the next. A pair that keeps failing is not
                    // counted, so it cannot keep the loop alive.
                    do
                    {
                        added = removed = 0;
                        var currentListeners = _changeNotifier.GetListeners<IMqChangeNotificationListener>().Cast<MqChangeNotificationRegistration>();
                        // Pairs match on all six identity fields. A registration whose filter
                        // fields were edited therefore shows up as new on the left, while its old
                        // listener shows up as stale on the right, and is replaced. Pairs present
                        // on both sides are left untouched.
                        foreach (var pair in mqRegistrationRepository.GetAll().FullOuterJoin(currentListeners, x => x, MqChangeNotificationListener.EqualityComparer.Instance))
                        {
                            try
                            {
                                if (pair.OnlyInLeft)
                                {
                                    var listener = _listenerFactory.CreateMqListener(pair.Left);
                                    _changeNotifier.Register(listener, null);
                                    added++;
                                }
                                else if (pair.OnlyInRight)
                                {
                                    _changeNotifier.Unregister(pair.Right.ID);
                                    removed++;
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure on one pair is logged and skipped, so the rest of the
                                // pass still runs.
                                var exceptionProneRegistration = pair.OnlyInLeft ? pair.Left : pair.Right;
                                _log.Warn(Format.AsInvariant($"Failed to {(pair.OnlyInLeft ? "add" : "remove")} MQ change notification registration with id {exceptionProneRegistration.ID} when refreshing listeners"), ex);
                            }
                        }
                        if (added > 0 || removed > 0)
                        {
                            // The total is read again after the pass, so it reflects the
                            // registrations and removals just made.
                            var totalCount = _changeNotifier.GetListeners<IMqChangeNotificationListener>().Count;
                            _log.Info(Format.AsInvariant($"Refreshed MQ change notification registrations; {added} added, {removed} removed, {totalCount} in total post refresh"));
                        }
                    }
                    while (added > 0 || removed > 0);
                });
            }
            catch (Exception ex)
            {
                _log.Error("Failed to refresh MQ change notification listeners", ex);
            }
            finally
            {
                _isRefreshing = false;
            }
        }
    }
}
