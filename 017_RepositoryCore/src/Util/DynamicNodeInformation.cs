/*
 * Decides whether this node acts as central. While the startup lock holds an active lock for this
 * node, the answer is true only during initial creation or a resumed initial run. Otherwise the
 * stored LocalNode flag decides.
 */
using Garvovex.Sense.Logging;
using Repository.Core.Database;

namespace Repository.Core.Util
{
    internal class DynamicNodeInformation : Loggable, IDynamicNodeInformation
    {
        private readonly ISystemInformation _systemInformation;
        private readonly IStartupLock _startupLock;

        public DynamicNodeInformation(IQSLogManager logManager, ISystemInformation systemInformation, IStartupLock startupLock) : base(Facility.Application, logManager)
        {
            _systemInformation = systemInformation;
            _startupLock = startupLock;
        }

        public bool IsCentral()
        {
            if (_startupLock.ActiveLockExistsForNode())
            {
                return _startupLock.InitialCreation || _startupLock.ResumeInitial;
            }

            return _systemInformation.LocalNode.IsCentral;
        }
    }
}
