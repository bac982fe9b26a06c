/*
 * Runs a two-stage health check that signals failure by throwing a BackendException carrying an
 * HTTP status. First the Repository service on the local node must be in the Running state, or the
 * check fails with 503. Then the repository database connection must be open, or it fails with
 * 500. Returning normally means healthy. Unexpected exceptions in either stage are logged as
 * errors and turned into that stage's status code.
 */
using System;
using System.Net;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Database;
using Repository.Domain.Model;

namespace Repository.Core.Status
{
    public class HealthCheckProvider : Loggable, IHealthCheckProvider
    {
        private readonly IServiceStatusManager _serviceStatusManager;
        private readonly ISystemInformation _systemInformation;
        private readonly Database.Information.IRepositoryDatabaseInformation _databaseInformation;
        private readonly IDatabaseConnectionFactory _databaseConnectionFactory;

        public HealthCheckProvider(IQSLogManager logManager, IServiceStatusManager serviceStatusManager, ISystemInformation systemInformation, Database.Information.IRepositoryDatabaseInformation databaseInformation, IDatabaseConnectionFactory databaseConnectionFactory)
            : base(Facility.Repository, logManager)
        {
            _serviceStatusManager = serviceStatusManager;
            _systemInformation = systemInformation;
            _databaseInformation = databaseInformation;
            _databaseConnectionFactory = databaseConnectionFactory;
        }

        public void Execute()
        {
            try
            {
                // Checked first, so a stopped service reports 503 without touching the database.
                if (_serviceStatusManager.GetState(_systemInformation.LocalNode.ID, ServiceTypeEnum.Repository) != ServiceStateEnum.Running)
                {
                    Log.Debug($"Service state for {ServiceTypeEnum.Repository} is not {ServiceStateEnum.Running}. HealthCheck set to status code {HttpStatusCode.ServiceUnavailable}".AsInvariant());
                    throw BackendException.Status(HttpStatusCode.ServiceUnavailable);
                }
            }
            catch (Exception ex) when (ex.IsNot<BackendException>())
            {
                Log.Error($"Unexpected exception caught trying to get {ServiceTypeEnum.Repository} service state. Status of {ServiceTypeEnum.Repository} is unknown. HealthCheck set to status code {HttpStatusCode.ServiceUnavailable}".AsInvariant(), ex);
                throw BackendException.Status(HttpStatusCode.ServiceUnavailable);
            }

            try
            {
                // Any state other than Open, such as Closed or Broken, fails the check with 500.
                var state = _databaseConnectionFactory.CreateDatabaseConnectionMonitor(_databaseInformation.ConnectionString).WaitForDatabase(true);
                if (state != System.Data.ConnectionState.Open)
                {
                    Log.Debug($"Database connection-state is {state}. HealthCheck set to status code {HttpStatusCode.InternalServerError}".AsInvariant());
                    throw BackendException.Status(HttpStatusCode.InternalServerError);
                }
            }
            catch (Exception ex) when (ex.IsNot<BackendException>())
            {
                Log.Error($"Unexpected exception caught trying to get database connection status. HealthCheck set to status code {HttpStatusCode.InternalServerError}".AsInvariant(), ex);
                throw BackendException.Status(HttpStatusCode.InternalServerError);
            }

            // Reached only when both stages pass; the caller sees no exception.
            Log.Debug($"HealthCheck of {ServiceTypeEnum.Repository} reported no issues. HealthCheck set to status code {HttpStatusCode.OK}".AsInvariant());
        }
    }
}
