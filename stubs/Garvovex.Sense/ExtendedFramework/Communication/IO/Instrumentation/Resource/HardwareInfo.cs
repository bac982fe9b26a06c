// Stand-in for the maker's hardware information logger (Garvovex.Sense.ExtendedFramework.Communication.IO
// .Instrumentation.Resource.HardwareInfo): writes the machine's processors, memory and operating system to the
// service log when a service starts.
using System;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Logging;

namespace Garvovex.Sense.ExtendedFramework.Communication.IO.Instrumentation.Resource
{
    public class HardwareInfo
    {
        private readonly IQSLogManager _logManager;
        private readonly ILogMaster _logMaster;

        public HardwareInfo(IQSLogManager logManager, ILogMaster logMaster)
        {
            _logManager = logManager;
            _logMaster = logMaster;
        }

        public void LogHardwareInformation(UseCase useCase, GarvovexService service)
        {
            var memory = GC.GetTotalMemory(false);
            _logMaster.AddServiceLogging(_logManager, GetType(), QSLogLevel.Info, useCase, service,
                $"Machine: {Environment.MachineName}; OS: {Environment.OSVersion}; 64-bit: {Environment.Is64BitOperatingSystem}; Processors: {Environment.ProcessorCount}; Managed memory in use: {memory} bytes");
        }
    }
}
