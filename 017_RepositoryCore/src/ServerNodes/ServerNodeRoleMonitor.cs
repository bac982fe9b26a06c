/*
 * Keeps this node's role-driven actions in step with the roles stored on its
 * ServerNodeConfiguration. The constructor builds four RoleActions and hands them to the executer:
 * default applications, user sync start/stop, scheduler master transfer, and no-op cleaning
 * delegates. Start registers for entity changes, applies the local node's current roles, and
 * subscribes to database reconnects. Each event re-reads the roles and calls
 * TriggerRoleActionExecuter, which adds every definition present and removes every other one. Stop
 * unregisters the change handler and removes all roles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Core.Repository.Notification;
using Repository.Core.Seeding;
using Repository.Core.Security;
using Repository.Core.Users;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.ServerNodes
{
	public class ServerNodeRoleMonitor : IServerNodeRoleMonitor
	{
		private readonly IRoleActionExecuter _roleActionExecuter;
		private readonly ISecurityWorkScope _workScope;
		private readonly IChangeMonitor _changeMonitor;
		private readonly ISystemInformation _systemInformation;

		public ServerNodeRoleMonitor(
			Func<List<RoleAction>, IRoleActionExecuter> roleActionExecuterProvider,
			ISecurityWorkScope workScope,
			IChangeMonitor changeMonitor,
			ISystemInformation systemInformation,
			ISeedHandler seedHandler, 
			IUserHandler userHandler, ISchedulerTypeTransferer schedulerTypeTransferer)
		{
			_workScope = workScope;
			_changeMonitor = changeMonitor;
			_systemInformation = systemInformation;
			// userHandler.Start and Stop are passed as a pair. The other entries pass null or
			// empty delegates in those positions.
			var actions = new List<RoleAction>
			{
				new RoleAction(DefinitionEnum.AddDefaultApplications, seedHandler.AddDefaultApplications, null,
					"Add default applications"),

				new RoleAction(DefinitionEnum.UserSync, userHandler.Start, userHandler.Stop,
					"User directory sync engine"),

				new RoleAction(DefinitionEnum.SchedulerMaster, 
					() => schedulerTypeTransferer.Transfer(_systemInformation.LocalNode.ID),
					null,
					"SchedulerMaster check"), 

				new RoleAction(DefinitionEnum.ScheduledCleaning, () => { }, () => { },
					"Cleaning agents set up")

			};
			_roleActionExecuter = roleActionExecuterProvider.Invoke(actions);
		}

		public void Start()
		{
			// The handler is registered before the first read, so a change arriving during startup
			// also triggers a re-apply.
			_changeMonitor.RegisterEntityChangedEventHandler(null, OnEntityChanged);
			// With no known local node, no roles are applied here, and OnEntityChanged ignores
			// changes as well.
			if (_systemInformation.LocalNode != null)
			{
				_workScope.WorkDisabled<IModelRepository<ServerNodeConfiguration>>(
					serverNodeRepo => TriggerRoleActionExecuter(
						serverNodeRepo.Get(_systemInformation.LocalNode.ID).Roles.Select(role => role.Definition).ToList()));
			}

			_changeMonitor.DatabaseReconnect += OnDatabaseReconnect;
		}

		private void OnDatabaseReconnect(object sender, EventArgs e)
		{
			_workScope.WorkDisabled<IModelRepository<ServerNodeConfiguration>>(
				serverNodeConfigurationRepository =>
				{
					// Unlike Start, this reads LocalNode without a null check.
					var roles = serverNodeConfigurationRepository.Get(_systemInformation.LocalNode.ID).Roles.ToList();
					// If the node has no roles, the executer is left as it is rather than cleared.
					if (roles.Any())
					{
						TriggerRoleActionExecuter(roles.Select(role => role.Definition).ToList());
					}
				});
		}

		public void Stop()
		{
			_changeMonitor.UnRegisterEntityChangedEventHandler(null, OnEntityChanged);
			// An empty list makes every definition take the remove path.
			TriggerRoleActionExecuter(new List<DefinitionEnum>());
		}

		private void OnEntityChanged(object sender, EntityChangedEventArgs e)
		{
			if (e.ChangeInfo.EntityType == typeof(ServerNodeConfiguration) &&
				_systemInformation.LocalNode != null)
			{
				// Only changes to this node's own configuration re-apply roles, and the roles are
				// re-read from the repository.
				if (e.ChangeInfo.EntityID.Equals(_systemInformation.LocalNode.ID))
				{
					_workScope.WorkDisabled<IModelRepository<ServerNodeConfiguration>>(
						serverNodeRepo => TriggerRoleActionExecuter(
							serverNodeRepo.Get(e.ChangeInfo.EntityID).Roles.Select(role => role.Definition).ToList()));
				}
			}
		}

		private void TriggerRoleActionExecuter(List<DefinitionEnum> definitions)
		{
			// Walks every DefinitionEnum value, not only the ones given. For example, [UserSync]
			// adds UserSync and removes AddDefaultApplications, SchedulerMaster, ScheduledCleaning
			// and any other value.
			foreach (var definition in Enum.GetValues(typeof(DefinitionEnum)).Cast<DefinitionEnum>())
			{
				if (definitions.Contains(definition))
				{
					_roleActionExecuter.AddRole(definition);
				}
				else
				{
					_roleActionExecuter.RemoveRole(definition);
				}
			}
		}
	}
}
