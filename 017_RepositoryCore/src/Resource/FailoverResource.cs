/*
 * Exposes failover as a resource by forwarding each requested server node configuration ID
 * unchanged to the injected failover worker.
 */
using System;
using Repository.Core.Failover;

namespace Repository.Core.Resource
{
	internal class FailoverResource : IFailoverResource
	{
		private readonly IFailoverWorker _failoverWorker;

		public FailoverResource(IFailoverWorker failoverWorker)
		{
			_failoverWorker = failoverWorker;
		}

		public void FailoverTo(Guid serverNodeConfigurationID)
		{
			_failoverWorker.FailoverTo(serverNodeConfigurationID);
		}
	}
}
