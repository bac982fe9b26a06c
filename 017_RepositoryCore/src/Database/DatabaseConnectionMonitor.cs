/*
 * Repeatedly opens a database connection until it succeeds. It can do this on a `BackgroundWorker`
 * that reports through a callback, or block on that worker with a timeout. An instance is either
 * bound to one connection in its constructor or unbound and given a connection per call. The
 * synchronous overloads all end in the private overload, which waits on a `ManualResetEventSlim`
 * set by the async callback. The default timeout is 5 s and the default poll interval is 500 ms.
 */
using System;
using System.Data;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.ComponentModel;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

using Garvovex.Sense.ExtendedFramework.Extensions;

namespace Repository.Core.Database
{
    public class DatabaseConnectionMonitor : IDatabaseConnectionMonitor
    {
        private const int WAIT_FOR_DATABASE_TIMEOUT_MILLISECONDS = 5000;
        private const int WAIT_FOR_DATABASE_INTERVAL_MILLISECONDS = 500;
        
        private readonly IDatabaseConnection _databaseConnection;

        public DatabaseConnectionMonitor() : this(null)
        {}

        public DatabaseConnectionMonitor(IDatabaseConnection databaseConnection)
        {
            _databaseConnection = databaseConnection;
        }

        public ConnectionState WaitForDatabase(bool throwOnTimeout = true) 
            => WaitForDatabase(TimeSpan.FromMilliseconds(WAIT_FOR_DATABASE_TIMEOUT_MILLISECONDS), throwOnTimeout);

        public ConnectionState WaitForDatabase(TimeSpan timeout, bool throwOnTimeout = true)
            => WaitForDatabase(timeout, TimeSpan.FromMilliseconds(WAIT_FOR_DATABASE_INTERVAL_MILLISECONDS),
                throwOnTimeout);

        /// <summary>
        /// Needs a bound connection. With the defaults, up to about ten open attempts fit before
        /// the 5 s timeout.
        /// </summary>
        public ConnectionState WaitForDatabase(TimeSpan timeout, TimeSpan interval, bool throwOnTimeout = true)
        {
            if (_databaseConnection == null)
            {
                throw new InvalidOperationException("Must set DatabaseConnection in constructor");
            }

            return WaitForDatabase(_databaseConnection, timeout, interval, throwOnTimeout);
        }
        
        /// <summary>
        /// After a timeout with `throwOnTimeout` false, the method returns the state seen so far,
        /// usually Broken, while the worker keeps polling. A worker exception is rethrown to the
        /// caller.
        /// </summary>
        private ConnectionState WaitForDatabase(IDatabaseConnection databaseConnection, TimeSpan timeout, TimeSpan interval, bool throwOnTimeout = true)
        {
            var mre = new ManualResetEventSlim(false);
            var connectionState = ConnectionState.Broken;
            Exception connectionException = null;
            WaitForDatabaseAsync(databaseConnection, (state, ex) =>
            {
                connectionState = state;
                if (ex != null)
                {
                    connectionException = ex;
                }

                mre.Set();
            }, interval);

            if (!mre.Wait(timeout))
            {
                if (throwOnTimeout)
                {
                    throw new TimeoutException(Format.AsInvariant($"Waiting for database timed out after {timeout.TotalSeconds} seconds"));
                }
            }

            if (connectionException != null)
            {
                throw connectionException;
            }

            return connectionState;
        }

        public void WaitForDatabaseAsync(Action<ConnectionState, Exception> callback)
        {
            if (_databaseConnection == null)
            {
                throw new InvalidOperationException("Must set DatabaseConnection in constructor");
            }

            WaitForDatabaseAsync(_databaseConnection, callback);
        }

        public void WaitForDatabaseAsync(IDatabaseConnection connection, Action<ConnectionState, Exception> callback)
        {
            WaitForDatabaseAsync(connection, callback, TimeSpan.FromMilliseconds(WAIT_FOR_DATABASE_INTERVAL_MILLISECONDS));
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public void WaitForDatabaseAsync(IDatabaseConnection connection, Action<ConnectionState,Exception> callback, TimeSpan interval)
        {
            var result = ConnectionState.Broken;
            
            var worker = new BackgroundWorker();

            var workerConnection = _databaseConnection ?? connection;

            worker.DoWork += (sender, args) =>
            {
                while (true)
                {
                    Thread.Sleep(interval);
                    try
                    {
                        workerConnection.Open();
                        result = ConnectionState.Open;
                    }
                    catch (Exception ex) when (ex is DbException || ex is IOException || ex is SocketException)
                    {
                        continue;
                    }
                    break;
                }
            };
            
            worker.RunWorkerCompleted += (sender, args) => {
                callback?.Invoke(result, args.Error);
            };

            worker.RunWorkerAsync();
        }
    }
}
