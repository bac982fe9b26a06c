/*
 * Waits until a database is reachable. The blocking overloads take an optional timeout and poll
 * interval and return the resulting ConnectionState. The asynchronous ones call back with the
 * state and any exception.
 */
using System;
using System.Data;

namespace Repository.Core.Database
{
    public interface IDatabaseConnectionMonitor
    {
        ConnectionState WaitForDatabase(bool throwOnTimeout = true);
        ConnectionState WaitForDatabase(TimeSpan timeout, bool throwOnTimeout = true);
        ConnectionState WaitForDatabase(TimeSpan timeout, TimeSpan interval, bool throwOnTimeout = true);
        void WaitForDatabaseAsync(Action<ConnectionState, Exception> callback);
        void WaitForDatabaseAsync(IDatabaseConnection connection, Action<ConnectionState, Exception> callback);
        void WaitForDatabaseAsync(IDatabaseConnection connection, Action<ConnectionState, Exception> callback, TimeSpan interval);
    }
}
