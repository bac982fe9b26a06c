/*
 * Database connection that adds a state-change event, a liveness check and a reset flag to
 * IDbConnection.
 */
using System;
using System.Data;

namespace Repository.Core.Database
{
    public interface IDatabaseConnection : IDbConnection, IDisposable
    {
        event StateChangeEventHandler StateChange;
        bool IsAlive();

        bool IsReset { get; set; }
    }
}
