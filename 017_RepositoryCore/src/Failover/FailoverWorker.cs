/*
 * Moves server node roles and the central status from one server node to another. LocalFailover
 * and FailoverTo both end in Failover with the current central node as the source. The private
 * Failover checks the nodes, takes the Failover lock from the lock provider, re-reads both nodes
 * under the lock, moves roles, swaps IsCentral and writes both nodes in one UpdateMany call. Its
 * finally block releases the lock on every path once the lock is taken. TryGetServerNodes does the
 * reads, under elevated privileges or under the caller's context.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Logging;
using Repository.Core.Repository;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Notification;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain;

namespace Repository.Core.Failover {
  public class FailoverWorker : Loggable, IFailoverWorker {
    private readonly IWorkScope _workScope;
    private readonly ISystemInformation _systemInformation;
    private readonly ICallContext _callContext;
    private readonly ILockProvider _lockProvider;

    public FailoverWorker(IQSLogManager logManager, IWorkScope workScope, ISystemInformation systemInformation, ICallContext callContext, ILockProvider lockProvider) : base(Facility.Cluster, logManager) {
      _workScope = workScope;
      _systemInformation = systemInformation;
      _callContext = callContext;
      _lockProvider = lockProvider;
    }

    public bool LocalFailover() {
      // Makes the local node the target; if the local node already is the central node, from and
      // to are equal and Failover returns false.
      return FailoverTo(_systemInformation.LocalNode.ID);
    }

    public bool FailoverTo(Guid serverNodeConfigurationID) {
      return Failover(_systemInformation.CentralNode.ID, serverNodeConfigurationID);
    }

    public bool Failover(Guid fromNodeId, Guid toNodeId) {
      // Passing null for rolesToMove means every role on the from-node is moved.
      return Failover(fromNodeId, toNodeId, null);
    }

    private bool Failover(Guid fromNodeId, Guid toNodeId, List<ServerNodeRole> rolesToMove) {
      ServerNodeConfiguration fromNode;
      ServerNodeConfiguration toNode;
      
      // Validate parameters
      if (!TryGetServerNodes(fromNodeId, toNodeId, out fromNode, out toNode)) {
        Log.Error("Failed to get both from-node and to-node. Unable to perform failover.");
        return false;
      }
      // A same-node failover is refused here, before the lock is taken.
      if (fromNodeId == toNodeId) {
        Log.Error(string.Format(CultureInfo.InvariantCulture, "From-node and to-node are the same (from: {0}, to: {1}). No failover performed", fromNode.HostName, toNode.HostName));
        return false;
      }


      // Take failover lock
      Lock takenLock;
      // On failure LockProvider still returns a non-null lock (a placeholder with Hostname "N/A"
      // when none could be read), so this log line can read takenLock.Hostname.
      if (!_lockProvider.TryTake(LockTypeEnum.Failover, out takenLock)) {
        Log.Info(string.Format(CultureInfo.InvariantCulture, "Unable to get failover lock for node {0}, lock already held by node {1}", _systemInformation.LocalNode.HostName, takenLock.Hostname));
        return false;
      }
      Log.Info(string.Format(CultureInfo.InvariantCulture, "Failover lock taken by node {0}", takenLock.Hostname));

      try {
        
        // Re-get servernodes in case of race condition (someone else just handled this failover)
        if (!TryGetServerNodes(fromNodeId, toNodeId, out fromNode, out toNode)) {
          Log.Error("Failed to get both from-node and to-node. Unable to perform failover.");
          return false;
        }
        if (!toNode.FailoverCandidate) {
          Log.Error(string.Format(CultureInfo.InvariantCulture, "Node {0} is not set to be a failover-candidate. Unable to perform failover", toNode.HostName));
          return false;
        }
        Log.Info(string.Format(CultureInfo.InvariantCulture, "Starting failover from node {0} to node {1}", fromNode.HostName, toNode.HostName));

        // ToList builds a separate list when no roles are given, so removing from fromNode.Roles
        // inside the loop does not change the sequence being iterated.
        List<ServerNodeRole> rolesToBeMoved = rolesToMove ?? fromNode.Roles.ToList();
        foreach (ServerNodeRole affectedRole in rolesToBeMoved) {
          // Roles are matched by ID. A role missing on the from-node aborts the whole failover,
          // and since UpdateMany has not run yet, the role changes made so far are never written.
          if (fromNode.Roles.Exists(role => role.ID == affectedRole.ID)) {
            // Remove role from from-node
            fromNode.Roles.Remove(affectedRole);
            
            // A role that the to-node already has is not added a second time.
            if (!toNode.Roles.Exists(role => role.ID == affectedRole.ID)) {
              // Add role to to-node
              toNode.Roles.Add(affectedRole);
            }
          } else {
            Log.Error(string.Format(CultureInfo.InvariantCulture, "Role {0} does not exist on (from)node {1}. Failover to node {2} not possible", affectedRole.Definition, fromNode.HostName, toNode.HostName));
            return false;
          }
        }

        // Only a node that is central can hand over that status. This check runs after the role
        // moves, which are likewise left unwritten on this return.
        if (!fromNode.IsCentral) {
          Log.Error(string.Format(CultureInfo.InvariantCulture, "(From)Node {0} IsCentral set to {1}. Failover to node {2} not possible", fromNode.HostName, fromNode.IsCentral, toNode.HostName));
          return false;
        }
        fromNode.IsCentral = false;
        toNode.IsCentral = true;

        Log.Info(string.Format(CultureInfo.InvariantCulture, "Moving {0} roles from node {1} to node {2}", rolesToBeMoved.Count, fromNode.HostName, toNode.HostName));

        try {
          // Both nodes are written in a single UpdateMany call inside RunInTransaction, with
          // security disabled for the write.
          _workScope.Work((IModelRepository<ServerNodeConfiguration> serverNodeRepository, IPrivileges privileges, ITransactionUtility transactionUtility) => {
            transactionUtility.RunInTransaction(() => {
              using (privileges.DisableSecurity()) {
                serverNodeRepository.UpdateMany(new List<ServerNodeConfiguration> { fromNode, toNode });
              }
            });
          });
        } catch (Exception e) when (e.IsNot<SecurityException>()) {
          Log.Error(string.Format(CultureInfo.InvariantCulture, "Unexpected exception caused failure in failover from node {0} to node {1}", fromNode.HostName, toNode.HostName), e);
          return false;
        }
      } finally {
        // Release failover lock
        Lock releasedLock;
        // A failed release is not logged and does not change the method's result.
        if (_lockProvider.TryRelease(LockTypeEnum.Failover, out releasedLock)) {
          Log.Info(string.Format(CultureInfo.InvariantCulture, "Released lock taken by node {0}", releasedLock.Hostname));
        }
      }

      Log.Info(string.Format(CultureInfo.InvariantCulture, "Failover from node {0} to node {1} finished", fromNode.HostName, toNode.HostName));
      return true;
    }
    
    private bool TryGetServerNodes(Guid fromNodeId, Guid toNodeId, out ServerNodeConfiguration fromNode, out ServerNodeConfiguration toNode) {
      ServerNodeConfiguration localFromNode = null;
      ServerNodeConfiguration localToNode = null;
      
      // elevator for 0 priv impersonate
      if (string.IsNullOrWhiteSpace(_callContext.UserId)) {
        _workScope.Work((IModelRepository<ServerNodeConfiguration> serverNodeRepository, IPrivileges privileges) => {
          using (privileges.ElevatePrivileges()) {  // elevate since we don't have full 0 prov props
            try {
              localFromNode = serverNodeRepository.Get(fromNodeId);
              localToNode = serverNodeRepository.Get(toNodeId);
            } catch (Exception exception) {
              if (localFromNode == null) {
                Log.Error(string.Format(CultureInfo.InvariantCulture, "Failed to get ServerNodeConfiguration with ID {0} as from node for FailoverWorker", fromNodeId), exception);
                localFromNode = null;
                localToNode = null;
              } else if (localToNode == null) {
                Log.Error(string.Format(CultureInfo.InvariantCulture, "Failed to get ServerNodeConfiguration with ID {0} as to node for FailoverWorker", toNodeId), exception);
                localFromNode = null;
                localToNode = null;
              }
            }
          };
        });
      } else {
        _workScope.Work((IModelRepository<ServerNodeConfiguration> serverNodeRepsitory) => {
          try {
            localFromNode = serverNodeRepsitory.Get(fromNodeId);
            localToNode = serverNodeRepsitory.Get(toNodeId);
          } catch (Exception exception) {
            if (localFromNode == null) {
              Log.Error(string.Format(CultureInfo.InvariantCulture, "Failed to get ServerNodeConfiguration with ID {0} as from node for FailoverWorker", fromNodeId), exception);
              localFromNode = null;
              localToNode = null;
            } else if (localToNode == null) {
              Log.Error(string.Format(CultureInfo.InvariantCulture, "Failed to get ServerNodeConfiguration with ID {0} as to node for FailoverWorker", toNodeId), exception);
              localFromNode = null;
              localToNode = null;
            }
          }
        }, _callContext);
      }
      // The caller gets the results of GetCopy; Failover edits these and writes them back through
      // UpdateMany.
      fromNode = localFromNode.GetCopy();
      toNode = localToNode.GetCopy();

      // True only when both nodes were obtained.
      return fromNode != null && toNode != null;
    }
  }
}
