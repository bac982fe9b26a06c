using System;

namespace Repository.Core.Failover
{
    public interface IFailoverWorker
    {
        /// <summary>
        /// Normal failover process in the case that the node is still alive.
        /// </summary>
        bool LocalFailover();

        /// <summary>
        /// Failover process in the case that a node is down.
        /// </summary>
        /// <param name="fromNodeId">The id of the node that is supposed to be down.</param>
        /// <param name="toNodeId">The id of the newly activated node.</param>
        bool Failover(Guid fromNodeId, Guid toNodeId);

        /// <summary>
        /// Failover process to the given node.
        /// </summary>
        bool FailoverTo(Guid serverNodeConfigurationID);
    }
}
