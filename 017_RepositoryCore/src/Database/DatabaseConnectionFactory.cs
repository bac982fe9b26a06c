/*
 * Creates PostgreSQL connections and notification channels on top of the Devart `PgSqlConnection`
 * and `PgSqlAlerter`, and keeps them reconnecting after they drop. `CreateConnection` with a
 * reconnect action stores that action in a shared map and subscribes to `StateChange`. When the
 * connection leaves Open, `HandleStateChange` passes it to `WaitforDatabaseConnection`, which
 * polls through the monitor until Open succeeds and then runs the stored action. Named channels
 * route their `LostConnection` event into the same polling loop. When a reset frequency is
 * configured, each connection closes itself once on a timer, which starts the same reconnect path.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Net.Sockets;
using System.Threading;
using Devart.Data.PostgreSql;
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.Logging;
using Garvovex.Sense.Common.Logging;
using Repository.Domain.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;

namespace Repository.Core.Database
{
    internal class DatabaseConnectionFactory : IDatabaseConnectionFactory
    {
        /// <summary>
        /// Default or injected factories; the internal constructor lets callers substitute their
        /// own connection and channel implementations.
        /// </summary>
        private readonly Func<string, IDatabaseConnection> _connectionProvider;
        private readonly Func<IDatabaseConnection, string, IDatabaseNotificationChannel> _channelProvider;
        private readonly DatabaseConnectionMonitor _monitor;

        /// <summary>
        /// Each read builds a new lambda that reads `_systemLog` and the reset frequency when
        /// invoked, so assigning it in the constructor before those fields are set still works.
        /// </summary>
        private Func<string, IDatabaseConnection> DefaultConnectionProvider =>
            connectionString => new DatabaseConnection(connectionString, _systemLog, _databaseListenerResetFrequency);

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        private Func<IDatabaseConnection, string, IDatabaseNotificationChannel> DefaultChannelProvider =>
            (connection, channelName) => new DatabaseNotificationChannel(connection, _systemLog, TraceLog, channelName);

        private readonly IQSLog _systemLog;
        private readonly ITraceLogger<TraceLogFacility> _traceLogger;
        private readonly TimeSpan _databaseListenerResetFrequency;

        /// <summary>
        /// Maps each connection to its pending reconnect action. `GetOrAdd` keeps the first action
        /// if the same connection is registered twice.
        /// </summary>
        private readonly ConcurrentDictionary<IDatabaseConnection, Action> _connectionCallbacks =
            new ConcurrentDictionary<IDatabaseConnection, Action>();

        /// <summary>
        /// Postgres connection that can close itself after a fixed lifetime and flags that close
        /// through `IsReset`.
        /// </summary>
        private class DatabaseConnection : PgSqlConnection, IDatabaseConnection
        {
            private readonly System.Timers.Timer _timer;

            /// <summary>
            /// Static, so the reset-on or reset-off message is logged by the first connection
            /// created in the process and skipped by every later one.
            /// </summary>
            private static bool _messageLogged;
            private bool _disposed;
            public bool IsReset { get; set; }

            public DatabaseConnection(string connectionString, IQSLog log, TimeSpan resetFrequency) : base(
                connectionString)
            {
                // A zero frequency means no timer. `_timer` then stays null, which is why
                // `Dispose` uses `?.`.
                if (resetFrequency != TimeSpan.Zero)
                {
                    _timer = new System.Timers.Timer(resetFrequency.TotalMilliseconds);
                    _timer.Elapsed += LifeTimeExpired;
                    _timer.Start();
                }

                if (_messageLogged)
                {
                    return;
                }

                _messageLogged = true;
                if (resetFrequency != TimeSpan.Zero)
                {
                    log.Info(
                        $"Postgres connection reset is active. Frequency used: {resetFrequency}");
                }
                else
                {
                    log.Info($"Postgres connection reset is inactive.");
                }
            }

            /// <summary>
            /// Counts as alive only when the state is Open and a ping succeeds; any exception from
            /// `Ping` reads as dead.
            /// </summary>
            public bool IsAlive()
            {
                try
                {
                    return State == ConnectionState.Open && Ping();
                }
                catch (Exception)
                {
                    return false;
                }
            }

            /// <summary>
            /// Runs on a timer thread. It detaches itself so the timer closes this connection at
            /// most once, and it sets `IsReset` before `Close` so the `StateChange` raised by
            /// `Close` is logged as an expiry rather than a loss.
            /// </summary>
            private void LifeTimeExpired(object sender, System.Timers.ElapsedEventArgs elapsedEventArgs)
            {
                _timer.Elapsed -= LifeTimeExpired;
                IsReset = true;
                Close();
            }

            protected override void Dispose(bool disposing)
            {
                // The `_disposed` flag keeps a repeated `Dispose` from disposing the timer again.
                if (disposing && !_disposed)
                {
                    _disposed = true;
                    _timer?.Dispose();
                }
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Listener and sender for Postgres alerts on one connection; it reports a dead connection
        /// through `LostConnection`.
        /// </summary>
        private class DatabaseNotificationChannel : PgSqlAlerter, IDatabaseNotificationChannel
        {
            private readonly IQSLog _logger;
            private readonly Action<Func<string>> _traceLog;

            public event DatabaseChannelLostConnectionHandler LostConnection;

            public DatabaseNotificationChannel(IDatabaseConnection connection, IQSLog logger,
                Action<Func<string>> traceLog, string channelName = null)
            {
                _logger = logger;
                _traceLog = traceLog;
                Connection = connection;
                // A null or blank name leaves `AlertNames` unset on the alerter.
                if (!string.IsNullOrWhiteSpace(channelName))
                {
                    AlertNames = channelName;
                }

                Error += HandleError;
            }

            [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider")]
            private void HandleError(object sender, PgSqlAlerterErrorEventArgs args)
            {
                _logger.Warn($"Notification channel '{AlertNames}' error: '{args.Exception}'");

                if (Connection.IsAlive())
                {
                    return;
                }

                _logger.Warn($"Notification channel  '{AlertNames}' is not Alive, handle lost connection");
                LostConnection?.Invoke(this, new DatabaseChannelLostConnectionArgs(Connection));
                args.Terminated = true;
            }

            private IDatabaseConnection Connection
            {
                // The setter uses `as`, so an `IDatabaseConnection` that is not this file's
                // `DatabaseConnection` reaches the base alerter as null.
                get => base.Connection as IDatabaseConnection;
                set => base.Connection = value as DatabaseConnection;
            }

            private readonly object _senderLock = new object();

            [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider")]
            public void SendNotification(string payload, string channel, bool retry = true)
            {
                lock (_senderLock)
                {
                    try
                    {
                        if (Connection.State != ConnectionState.Open)
                        {
                            Connection.Open();
                        }

                        _traceLog(() =>
                            $"Sending notification on {channel}; payloadLength: {payload.Length}, connectionState: {Connection.State}, payload: {payload}");
                        Signal(channel, payload);
                    }
                    catch (DbException) when (Connection.State == ConnectionState.Open
                                              || !retry)
                    {
                        throw;
                    }
                    catch (DbException)
                    {
                        _logger.Info($"Retry send ONCE on channel '{channel}', payload = '{payload}'");
                        SendNotification(payload, channel, false);
                    }
                }
            }

            /// <summary>
            /// Exposes the base alerter's `Alert` event through the interface by forwarding add and
            /// remove.
            /// </summary>
            event PgSqlAlerterAlertEventHandler IDatabaseNotificationChannel.Alert
            {
                add => Alert += value;
                remove => Alert -= value;
            }

            void IDatabaseNotificationChannel.Start()
            {
                Start();
            }
        }

        public DatabaseConnectionFactory(IQSLogManager logManager, ITraceLogger<TraceLogFacility> traceLogger,
            INodeConfig nodeConfig)
        {
            _monitor = new DatabaseConnectionMonitor();
            _connectionProvider = DefaultConnectionProvider;
            _channelProvider = DefaultChannelProvider;
            _systemLog = logManager.GetLogger(Facility.Sense, GetType());
            _traceLogger = traceLogger;
            // The reset frequency comes from node configuration; zero disables the per-connection
            // timer.
            _databaseListenerResetFrequency =
                (TimeSpan)nodeConfig.AppConfig.DatabaseListenerResetFrequency;
        }

        /// <summary>
        /// `_traceLogger` stays null here, so `TraceLog` does nothing.
        /// `_databaseListenerResetFrequency` stays zero, so default connections get no timer. Null
        /// providers fall back to the defaults.
        /// </summary>
        internal DatabaseConnectionFactory(Func<string, IDatabaseConnection> connectionProvider,
            Func<IDatabaseConnection, string, IDatabaseNotificationChannel> channelProvider,
            IQSLogManager logManager)
        {
            _monitor = new DatabaseConnectionMonitor();
            _connectionProvider = connectionProvider ?? DefaultConnectionProvider;
            _channelProvider = channelProvider ?? DefaultChannelProvider;
            _systemLog = logManager.GetLogger(Facility.Sense, GetType());
        }

        public IDatabaseConnection CreateConnection(string connectionString, Action reconnectAction)
        {
            var connection = _connectionProvider(connectionString);
            _connectionCallbacks.GetOrAdd(connection, reconnectAction);
            connection.StateChange += HandleStateChange;
            return connection;
        }

        /// <summary>
        /// Raised on every state transition; only a change that leaves the connection not Open
        /// starts the reconnect loop. A sender that is not an `IDatabaseConnection` is only traced.
        /// </summary>
        private void HandleStateChange(object sender, StateChangeEventArgs e)
        {
            var connection = sender as IDatabaseConnection;
            TraceLog(() =>
                $"Connection state changed from {e.OriginalState} to {e.CurrentState}; connectionIsNull: {connection == null}, state: {connection?.State}");
            if (connection == null)
            {
                return;
            }

            if (connection.State != ConnectionState.Open)
            {
                if (connection.IsReset)
                {
                    connection.IsReset = false;
                    _systemLog.Info("Database connection lifetime expiration occurred. Reconnecting.");
                }
                else
                {
                    _systemLog.Warn($"Database connection lost, trying to reconnect");
                }

                WaitforDatabaseConnection(connection);
            }
        }

        /// <summary>
        /// Unsubscribes first so state changes made while polling do not start more loops. The
        /// monitor has no bound connection, so it polls this one, and the callback runs after
        /// `Open` succeeds or fails with an exception outside its retry filter. The connection is
        /// then closed. If no action is registered, the loop ends there. A failing action is
        /// re-registered and polling restarts.
        /// </summary>
        private void WaitforDatabaseConnection(IDatabaseConnection connection, int attempt = 0)
        {
            attempt++;
            connection.StateChange -= HandleStateChange;
            _monitor.WaitForDatabaseAsync(connection, (state, ex) =>
            {
                try
                {
                    connection.Close(); //Try to close the broken connection
                }
                catch
                {
                    //ignore
                }


                if (state == ConnectionState.Open)
                {
                    if (!_connectionCallbacks.TryRemove(connection, out var callback))
                    {
                        return;
                    }

                    try
                    {
                        callback?.Invoke();
                    }
                    catch (Exception ex2)
                    {
                        _systemLog.Warn($"Database reconnect action failed, still trying. Failed attempts: {attempt}",
                            ex2);
                        _connectionCallbacks.GetOrAdd(connection, callback);
                        WaitforDatabaseConnection(connection, attempt);
                    }

                    return;
                }

                // `attempt` counts completed rounds, not pings, so a warning is logged on rounds
                // 60, 120 and so on.
                if (attempt % 60 == 0)
                {
                    _systemLog.Warn($"Failed to open database connection, still trying. Failed attempts: {attempt}",
                        ex);
                }

                WaitforDatabaseConnection(connection, attempt);
            });
        }

        /// <summary>
        /// This connection gets no reconnect action and no `StateChange` handler.
        /// </summary>
        public IDatabaseConnection CreateConnection(string connectionString)
        {
            return _connectionProvider(connectionString);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public IDatabaseNotificationChannel CreateNotificationChannel(IDatabaseConnection connection, string channelName)
        {
            var result = _channelProvider(connection, channelName);
            result.LostConnection += (sender, args) =>
            {
                TraceLog(() =>
                    $"Connection lost; state: {args.Connection.State}, connection: {args.Connection?.ConnectionString ?? "null"}");
                WaitforDatabaseConnection(args.Connection);
            };
            return result;
        }
        
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public IDatabaseNotificationChannel CreateNotificationChannel(IDatabaseConnection connection)
        {
            return new DatabaseNotificationChannel(connection, _systemLog, TraceLog);
        }

        public IDatabaseConnectionMonitor CreateDatabaseConnectionMonitor(string connectionString)
        {
            return CreateDatabaseConnectionMonitor(CreateConnection(connectionString));
        }

        public IDatabaseConnectionMonitor CreateDatabaseConnectionMonitor(IDatabaseConnection databaseConnection)
        {
            return new DatabaseConnectionMonitor(databaseConnection);
        }
        
        /// <summary>
        /// The message delegate is evaluated only when the ChangeNotification trace facility is
        /// active.
        /// </summary>
        private void TraceLog(Func<string> messageProvider)
        {
            if (_traceLogger == null || !_traceLogger.IsActive(TraceLogFacility.ChangeNotification))
            {
                return;
            }

            _traceLogger.Info(_systemLog, TraceLogFacility.ChangeNotification, messageProvider());
        }
    }
}
