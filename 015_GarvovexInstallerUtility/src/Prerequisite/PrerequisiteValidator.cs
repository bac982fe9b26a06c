/*
 * Checks machine conditions before an install and turns any problems into lists of
 * ValidationMessageEntity. One check looks for running processes from a fixed set and reports each
 * one it finds. The other reads each listed service's Start value through IRegistryManager and
 * reports the services whose value is 4, which the code treats as disabled. Both checks return an
 * empty list when nothing is found, and every message they build is of type Error.
 */
using System.Collections.Generic;
using Garvovex.Installer.Localization;
using Garvovex.Installer.Utility.FileSystem;
using Garvovex.Installer.Utility.Interfaces;
using Garvovex.Installer.Utility.Logging;
using Garvovex.Installer.Utility.Registration;

namespace Garvovex.Installer.Utility.Prerequisite
{
    public class PrerequisiteValidator : IPrerequisiteValidator
    {
        private readonly IRegistryManager _registryManager;
        private readonly ISystemDependencyManager _systemDependencyManager;

        public PrerequisiteValidator(IRegistryManager registryManager, ISystemDependencyManager systemDependencyManager)
        {
            _registryManager = registryManager;
            _systemDependencyManager = systemDependencyManager;
        }

        public List<ValidationMessageEntity> DetectRiskyProcesses()
        {
            // Maps the process name passed to IsProcessRunning to the localized text shown to the
            // user; only running entries reach the result.
            Dictionary<string, string> processProcDict = new Dictionary<string, string>()
            {
                {"procexp64", CommonStrings.procexp64},
                {"mmc", CommonStrings.mmc},
                {"Taskmgr", CommonStrings.Taskmgr}
            };

            List<string> startedRiskyProcesses = new List<string>();

            foreach (var process in processProcDict.Keys)
            {
                bool isProcessRunning = _systemDependencyManager.IsProcessRunning(process);

                if (!isProcessRunning) continue;

                string riskyProcessText = processProcDict[process];

                startedRiskyProcesses.Add(riskyProcessText);
            }

            return CreateRiskyProcessMessages(startedRiskyProcesses);
        }

        /// <summary>
        /// With RegistryManager, a missing service key or value comes back as an empty string, and
        /// Convert.ToInt32 throws on that. The empty catch then skips the service silently, so only
        /// services read as exactly 4 produce a message. services must not be null.
        /// </summary>
        public List<ValidationMessageEntity> DoServiceStateValidation(List<string> services)
        {
            var messages = new List<ValidationMessageEntity>();
            foreach (var service in services)
            {
                try
                {
                    string result = _registryManager.ReadValue(Microsoft.Win32.Registry.LocalMachine, $@"SYSTEM\CurrentControlSet\Services\{service}", "Start");
                    // Example: a Start value of "4" gives disabled true and a message; "3" gives
                    // false and the loop moves on.
                    var disabled = System.Convert.ToInt32(result) == 4;
                    if (!disabled) continue;

                    string message = string.Format(CommonStrings.PREREQUISITE_ERROR_SERVICE_DISABLED, service);
                    Logger.AppendToLog("ERROR: " + message);

                    MessageTypeEnum type = MessageTypeEnum.Error;
                    messages.Add(new ValidationMessageEntity { MessageType = type, Message = message });
                }
                catch
                {
                }
            }
            return messages;
        }

        /// <summary>
        /// Formats one Error-type message per process text, in input order; an empty input gives an
        /// empty list.
        /// </summary>
        private List<ValidationMessageEntity> CreateRiskyProcessMessages(List<string> riskyProcesses)
        {
            var messages = new List<ValidationMessageEntity>();

            foreach (var riskyProcess in riskyProcesses)
            {
                var type = MessageTypeEnum.Error;
                var message = string.Format(CommonStrings.PREREQUISITE_WARNING_PROCESSES, riskyProcess);
                messages.Add(new ValidationMessageEntity { MessageType = type, Message = message });
            }

            return messages;
        }
    }
}
