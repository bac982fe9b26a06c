/*
 * Keeps one periodic trigger per CloudCredentials record whose SyncInterval is positive, and each
 * trigger asks the cloud sync manager to sync that record's stream. Start subscribes to
 * CloudCredentials changes, loads all existing credentials and builds their triggers. Change
 * events then add, retime or remove triggers in the shared dictionary keyed by credentials id.
 * Every trigger shares one cancellation token, so Start must create the token source before any
 * trigger is built, and Stop cancels it, disposes the triggers and unsubscribes.
 */
using Garvovex.Sense.Common.Ioc.Attributes;
using Garvovex.Sense.Common.Triggers;
using Garvovex.Sense.Logging;
using Repository.Core.Repository.Notification;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Repository.Core.Cloud
{
    [IoCSingleton]
    public class TriggerCloudSyncManager : ITriggerCloudSyncManager, IDisposable
    {
        private readonly ICloudSyncManager _cloudSyncManager;
        private readonly IQSLog _logger;
        private readonly IChangeMonitor _changeMonitor;
        /// <summary>
        /// Maps a CloudCredentials id to its trigger; it holds only credentials with a positive
        /// interval.
        /// </summary>
        private readonly Dictionary<Guid, IntervalTrigger> _timerDictionary;
        private readonly ISecurityWorkScope _securityWorkScope;
        private readonly IQSLogManager _logManager;
        private CancellationTokenSource _cancellationTokenSource;
        private bool _started;

        public TriggerCloudSyncManager(
            ICloudSyncManager cloudSyncManager,
            IChangeMonitor changeMonitor,
            IQSLogManager logManager,
            ISecurityWorkScope securityWorkScope)
        {
            _cloudSyncManager = cloudSyncManager;
            _logger = logManager.GetLogger(Facility.TriggerManager, GetType());
            _logManager = logManager;
            _changeMonitor = changeMonitor;
            _timerDictionary = new Dictionary<Guid, IntervalTrigger>();
            _securityWorkScope = securityWorkScope;
            _started = false;
        }

        public void Start()
        {
            // A second Start is a no-op, so triggers are not created twice.
            if (_started)
            {
                return;
            }
            try
            {
                // Created first because AddTrigger passes its token to each trigger.
                _cancellationTokenSource = new CancellationTokenSource();
                _changeMonitor.RegisterEntityChangedEventHandler(new[]
                {
                    typeof(CloudCredentials)
                }, ChangeMonitor_EntityChanged);

                // The list is filled inside the elevated scope, and the triggers are built after
                // that scope returns.
                IList<CloudCredentials> credentials = new List<CloudCredentials>();
                _securityWorkScope.WorkElevated((IModelRepository<CloudCredentials> cloudCredentialsRepository) =>
                {
                    credentials = cloudCredentialsRepository.GetAll().ToList();
                });
                foreach (var c in credentials)
                {
                    AddTrigger(c.ID, c.Stream.ID, c.SyncInterval);  // Add trigger for all CloudCredentials
                }
                // Set only after every trigger has been added, so if an exception is thrown,
                // _started stays false and a later Start runs again.
                _started = true;
            }
            catch (Exception e)
            {
                _logger.Error("Failed creating intervalTriggers for CloudCredentials", e);
            }
        }

        public void Stop()
        {
            if (_started)
            {
                try
                {
                    _changeMonitor.UnRegisterEntityChangedEventHandler(new[]
                    {
                        typeof(CloudCredentials)
                    }, ChangeMonitor_EntityChanged);
                    // Cancelling the shared token reaches every trigger before each one is
                    // disposed.
                    _cancellationTokenSource.Cancel();
                    foreach (var trigger in _timerDictionary.Values)
                    {
                        trigger.Dispose();
                    }
                    _timerDictionary.Clear();
                    _started = false;
                    _cancellationTokenSource.Dispose();
                    _cancellationTokenSource = null;
                }
                catch (Exception e)
                {
                    _logger.Error("Failed deleting intervalTriggers for CloudCredentials", e);
                }
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
            Justification = "Trigger is disposed in class Stop and Dispose methods")]
        private void AddTrigger(Guid cloudCredentialsId, Guid streamId, int interval)
        {
            // A zero or negative interval means no periodic sync for this credential.
            if (interval <= 0)
            {
                return;
            }
            IntervalTrigger newTrigger = new IntervalTrigger(_cancellationTokenSource.Token, _logManager);
            // The trigger keeps the stream id it was built with. When it fires while that stream
            // is still queued or running, StartSyncStream returns false and nothing is added.
            newTrigger.RegisterAction(() => _cloudSyncManager.StartSyncStream(streamId));
            // The interval is in seconds: a SyncInterval of 300 fires every five minutes.
            newTrigger.Interval = TimeSpan.FromSeconds(interval);
            newTrigger.Enabled = true;
            // Dictionary.Add throws if this credentials id already has a trigger; callers catch
            // and log that.
            _timerDictionary.Add(cloudCredentialsId, newTrigger);
        }

        private void DeleteTrigger(Guid cloudCredentialsId)
        {
            // An unknown id, such as a credential that never had a positive interval, is ignored.
            if (_timerDictionary.TryGetValue(cloudCredentialsId, out _))
            {
                _timerDictionary[cloudCredentialsId].Dispose();
                _timerDictionary.Remove(cloudCredentialsId);
            }
        }

        /// <summary>
        /// A change to 0 deletes the trigger, a change from 0 to 60 creates one, and a change from
        /// 60 to 120 only retimes the existing trigger.
        /// </summary>
        private void UpdateTrigger(Guid cloudCredentialsId, Guid streamId, int interval)
        {
            if (interval <= 0)
            {
                DeleteTrigger(cloudCredentialsId);
                return;
            }
            if (_timerDictionary.TryGetValue(cloudCredentialsId, out _))
            {
                // Only the interval changes; the stream id the trigger already holds stays the
                // same.
                _timerDictionary[cloudCredentialsId].Interval = TimeSpan.FromSeconds(interval);
            }
            else
            {
                AddTrigger(cloudCredentialsId, streamId, interval);
            }
        }

        private void ChangeMonitor_EntityChanged(object sender, EntityChangedEventArgs e)
        {
            try
            {
                if (e.ChangeInfo.EntityType == typeof(CloudCredentials))
                {
                    CloudCredentials c;
                    switch (e.ChangeInfo.ChangeType)
                    {
                        // A deleted record cannot be read any more, so only the id from the event
                        // is used.
                        case ChangeType.Delete:
                            DeleteTrigger(e.ChangeInfo.EntityID);
                            break;
                        case ChangeType.Add:
                            _securityWorkScope.WorkElevated((IModelRepository<CloudCredentials> cloudCredentialsRepository) =>
                            {
                                c = cloudCredentialsRepository.GetOrDefault(e.ChangeInfo.EntityID);
                                // A record that has already gone again is skipped.
                                if (c != null)
                                {
                                    AddTrigger(e.ChangeInfo.EntityID, c.Stream.ID, c.SyncInterval);
                                }
                            });
                            break;
                        case ChangeType.Update:
                            _securityWorkScope.WorkElevated((IModelRepository<CloudCredentials> cloudCredentialsRepository) =>
                            {
                                c = cloudCredentialsRepository.GetOrDefault(e.ChangeInfo.EntityID);
                                if (c != null)
                                {
                                    UpdateTrigger(e.ChangeInfo.EntityID, c.Stream.ID, c.SyncInterval);
                                }
                            });
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from reading the record or changing a trigger are logged, and the event
                // is otherwise dropped.
                _logger.Error("Failed getting CloudCredentials", ex);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed",
            MessageId = "_cancellationTokenSource",
            Justification = "Disposal of CancellationTokenSource is handled in Start/Stop methods")]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The source is disposed without being cancelled; the triggers are then disposed
                // and the map cleared, as in Stop.
                _cancellationTokenSource?.Dispose();
                _cancellationTokenSource = null;
                foreach (var trigger in _timerDictionary.Values)
                {
                    trigger.Dispose();
                }
                _timerDictionary.Clear();
            }
        }
    }
}
