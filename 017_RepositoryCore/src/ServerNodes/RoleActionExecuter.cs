/*
 * Runs the start and stop actions registered for each node role when the node gains or loses that
 * role. The constructor marks every DefinitionEnum value as unassigned. AddRole and RemoveRole
 * flip that flag atomically with TryUpdate and run the matching actions only when the flag
 * actually changed, so repeated calls are ignored. Actions run in list order on the calling
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using Repository.Domain.Model;
using Garvovex.Sense.Logging;

namespace Repository.Core.ServerNodes
{
    public class RoleAction
    {
        public RoleAction(DefinitionEnum definition, Action addAction, Action removeAction, string name)
        {
            Definition = definition;
            AddAction = addAction;
            RemoveAction = removeAction;
            Name = name;
        }

        /// <summary>
        /// Role this action belongs to. Either action may be null, in which case that direction is
        /// skipped.
        /// </summary>
        public DefinitionEnum Definition { get; private set; }
        public Action AddAction { get; private set; }
        public Action RemoveAction { get; private set; }
        public string Name { get; set; }
    }

    public class RoleActionExecuter : IRoleActionExecuter
    {
        private readonly ConcurrentDictionary<DefinitionEnum, bool> _currentRoles = new ConcurrentDictionary<DefinitionEnum, bool>();
        private readonly List<RoleAction> _roleActions;
        private readonly IQSLog _log;

        public RoleActionExecuter(IQSLogManager logManager, List<RoleAction> roleActions)
        {
            _roleActions = roleActions;
            _log = logManager.GetLogger(Facility.Service, GetType());

            foreach (DefinitionEnum definition in Enum.GetValues(typeof(DefinitionEnum)).Cast<DefinitionEnum>())
            {
                // Every enum value starts unassigned, so TryUpdate in AddRole and RemoveRole
                // always finds an existing entry.
                _currentRoles.TryAdd(definition, false);
            }
        }

        public void AddRole(DefinitionEnum role)
        {
            // Succeeds only on a false-to-true change. Calling AddRole twice for the same role
            // runs its actions once.
            if (_currentRoles.TryUpdate(role, true, false))
            {
                var actions = _roleActions
                    .Where(ra => ra.Definition == role && ra.AddAction != null);

                foreach (var action in actions)
                {
                    // Actions without a RemoveAction are logged as "running" and the rest as
                    // "starting". The wording is the only difference.
                    _log.Info("Node was assigned role " + role + (action.RemoveAction == null ? ", running " + action.Name : " starting " + action.Name));
                    action.AddAction();
                }
            }
        }

        public void RemoveRole(DefinitionEnum role)
        {
            // Succeeds only on a true-to-false change, so removing a role that was never added
            // does nothing.
            if (_currentRoles.TryUpdate(role, false, true))
            {
                var actions = _roleActions
                    .Where(ra => ra.Definition == role && ra.RemoveAction != null);

                foreach (var action in actions)
                {
                    _log.Info("Node was unassigned role " + role + (action.AddAction == null ? ", running " + action.Name : " stopping " + action.Name));
                    action.RemoveAction();
                }
            }
        }
    }
}
