using System.Collections.Generic;
using Garvovex.Installer.Utility.Prerequisite;

namespace Garvovex.Installer.Utility.Interfaces
{
    /// <summary>
    /// Prerequisite checks; each returns the validation messages it produces.
    /// </summary>
    public interface IPrerequisiteValidator
    {
        List<ValidationMessageEntity> DetectRiskyProcesses();
        List<ValidationMessageEntity> DoServiceStateValidation(List<string> services);
    }
}
