/*
 * Moves the scheduler master role onto the scheduler service of a given server node. Transfer runs
 * with security disabled and inside one transaction: it finds a service that currently holds a
 * master or backup master type, demotes it to Node, and gives its old type to the target node's
 * service. When no holder is found, the target becomes Master. Every exception thrown inside,
 * including the not-found case for the target, is caught and logged as a warning, so Transfer
 * itself returns normally.
 */
using System;
using System.Linq;
using Garvovex.Sense.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

using Repository.Core.Exceptions;

namespace Repository.Core.ServerNodes
{
	public class SchedulerTypeTransferer : ISchedulerTypeTransferer
	{
		private readonly IModelRepository<SchedulerService> _schedulerServiceRepository;
		private readonly ITransactionUtility _transactionUtility;
		private readonly IPrivileges _privileges;
		private readonly IQSLog _log;

		public SchedulerTypeTransferer(
			IModelRepository<SchedulerService> schedulerServiceRepository,
			ITransactionUtility transactionUtility,
			IPrivileges privileges,
			IQSLogManager logManager)
		{
			_schedulerServiceRepository = schedulerServiceRepository;
			_transactionUtility = transactionUtility;
			_privileges = privileges;
			_log = logManager.GetLogger(Facility.QrsInternal, GetType());
		}

		public void Transfer(Guid serverNodeConfigurationId)
		{
			try
			{
				// Security stays disabled only while the using block runs, and the whole
				// transaction runs inside it.
				using (_privileges.DisableSecurity())
				{
					// The lookups, the demotion and the promotion all run inside this one
					// delegate. The throw below leaves it after the previous holder has already
					// been updated.
					_transactionUtility.RunInTransaction(() =>
					{
						// Only the first master (with or without its worker part) or backup master
						// found is taken; if several exist, the others keep their role.
						var prevSchedulerService = _schedulerServiceRepository.GetAll(service =>
							service.Settings.SchedulerServiceType == SchedulerServiceTypeEnum.BackupMaster ||
							service.Settings.SchedulerServiceType == SchedulerServiceTypeEnum.Master ||
							service.Settings.SchedulerServiceType == SchedulerServiceTypeEnum.MasterAndSlave)
							.FirstOrDefault();

						var newSchedulerService = _schedulerServiceRepository.GetAll(service =>
							service.ServerNodeConfiguration != null &&
							service.ServerNodeConfiguration.ID == serverNodeConfigurationId)
							.FirstOrDefault();

						// If the target already holds the role, nothing changes. Without this
						// early return, the next step would demote the target to Node and then
						// give the role straight back to it.
						if (prevSchedulerService != null && newSchedulerService != null &&
							prevSchedulerService.ID == newSchedulerService.ID)
						{
							_log.Info("Scheduler master already set for node " + serverNodeConfigurationId);
							return;
						}

						// With no previous holder, the new node becomes master.
						var schedulerNewServiceType = SchedulerServiceTypeEnum.Master;

						if (prevSchedulerService != null)
						{
							// The type carries over unchanged. For example, a previous
							// BackupMaster makes the target BackupMaster and the old holder Node,
							// and a MasterAndSlave holder passes on MasterAndSlave.
							schedulerNewServiceType = prevSchedulerService.Settings.SchedulerServiceType;
							prevSchedulerService.Settings.SchedulerServiceType = SchedulerServiceTypeEnum.Node;

							_schedulerServiceRepository.Update(prevSchedulerService);
						}
						else
						{
							_log.Warn("Couldn't find the server node that previously had the scheduler master");
						}

						if (newSchedulerService != null)
						{
							newSchedulerService.Settings.SchedulerServiceType = schedulerNewServiceType;

							_schedulerServiceRepository.Update(newSchedulerService);
						}
						else
						{
                            // This ends up in the outer catch, which logs it as a warning instead
                            // of passing it to the caller.
                            throw new EntityNotFoundException(() => "Couldnt find any scheduler for server node "
																	   + serverNodeConfigurationId);
						}

						_log.Info("Scheduler master set changed to be the scheduler at server node "
								  + serverNodeConfigurationId +
								  (prevSchedulerService != null
									  ? " Previously this was the scheduler at server node " +
										prevSchedulerService.ServerNodeConfiguration.ID
									  : string.Empty));
					});
				}
			}
			catch (Exception exception)
			{
				// Only the message and the exception are logged, and no error reaches the caller.
				_log.Warn(exception.Message, exception);
			}
		}
	}
}
