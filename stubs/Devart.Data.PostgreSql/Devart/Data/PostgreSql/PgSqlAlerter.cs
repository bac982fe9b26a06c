// Stand-in for Devart.Data.PostgreSql.PgSqlAlerter: PostgreSQL LISTEN/NOTIFY on a PgSqlConnection. Start listens on
// each name in AlertNames (comma separated, case kept) and raises Alert for every notification on a background thread;
// a failure raises Error, and the listener stops when a handler sets Terminated or the connection is gone. Signal
// sends NOTIFY with a payload.
using System;
using System.Data;
using System.Linq;
using System.Threading;
using Npgsql;

namespace Devart.Data.PostgreSql
{
    public delegate void PgSqlAlerterAlertEventHandler(object sender, PgSqlAlerterAlertEventArgs e);

    public delegate void PgSqlAlerterErrorEventHandler(object sender, PgSqlAlerterErrorEventArgs e);

    public class PgSqlAlerterAlertEventArgs : EventArgs
    {
        public PgSqlAlerterAlertEventArgs(string alertName, string payload)
        {
            AlertName = alertName;
            Payload = payload;
        }

        public string AlertName { get; }
        public string Payload { get; }
    }

    public class PgSqlAlerterErrorEventArgs : EventArgs
    {
        public PgSqlAlerterErrorEventArgs(Exception exception) => Exception = exception;

        public Exception Exception { get; }

        /// <summary>Set by a handler to stop listening.</summary>
        public bool Terminated { get; set; }
    }

    public class PgSqlAlerter
    {
        private readonly object _lock = new object();
        private Thread _listener;
        private volatile bool _stopped;

        public PgSqlConnection Connection { get; set; }

        public string AlertNames { get; set; } = string.Empty;

        public event PgSqlAlerterAlertEventHandler Alert;

        public event PgSqlAlerterErrorEventHandler Error;

        public void Start()
        {
            var connection = Connection ?? throw new InvalidOperationException("Connection property has not been initialized.");
            lock (_lock)
            {
                connection.Open();
                connection.Inner.Notification += OnNotification;
                foreach (string name in AlertNames.Split(',').Select(n => n.Trim()).Where(n => n.Length > 0))
                {
                    using (var command = new NpgsqlCommand("LISTEN \"" + name.Replace("\"", "\"\"") + "\"", connection.Inner))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }

            _stopped = false;
            _listener = new Thread(() => Listen(connection)) { IsBackground = true, Name = "PgSqlAlerter " + AlertNames };
            _listener.Start();
        }

        public void Stop()
        {
            _stopped = true;
            Connection?.Inner.Notification -= OnNotification;
        }

        /// <summary>Sends a notification with its payload on the given channel.</summary>
        public void Signal(string alertName, string message)
        {
            var connection = Connection ?? throw new InvalidOperationException("Connection property has not been initialized.");
            lock (_lock)
            {
                using (var command = new PgSqlCommand("SELECT pg_notify(:channel, :payload)", connection))
                {
                    command.Parameters.Add(new NpgsqlParameter("channel", alertName));
                    command.Parameters.Add(new NpgsqlParameter("payload", (object)message ?? DBNull.Value));
                    command.ExecuteNonQuery();
                }
            }
        }

        private void Listen(PgSqlConnection connection)
        {
            while (!_stopped)
            {
                try
                {
                    // The lock is taken for short waits only, so Signal on the same connection gets its turn.
                    lock (_lock)
                    {
                        if (connection.State != ConnectionState.Open)
                        {
                            throw new PgSqlException("Connection is not open.", "08003");
                        }
                        connection.Inner.Wait(100);
                    }
                    Thread.Sleep(1);
                }
                catch (Exception e)
                {
                    var args = new PgSqlAlerterErrorEventArgs(e is NpgsqlException ne ? new PgSqlException(ne, "08006") : e);
                    Error?.Invoke(this, args);
                    // Without its connection the listener has nothing left to wait on.
                    if (args.Terminated || connection.State != ConnectionState.Open)
                    {
                        Stop();
                        return;
                    }
                    Thread.Sleep(500);
                }
            }
        }

        private void OnNotification(object sender, NpgsqlNotificationEventArgs e)
        {
            Alert?.Invoke(this, new PgSqlAlerterAlertEventArgs(e.Channel, e.Payload));
        }
    }
}
