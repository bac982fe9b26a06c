using System;
using System.Collections.Generic;
using Garvovex.Installer.Utility.Messaging;
using Garvovex.Installer.Utility.Prerequisite;

namespace Garvovex.Installer.Utility.Interfaces
{
    /// <summary>
    /// Raise methods pair with events; by argument type, RaiseCalculatedTotalSteps goes with
    /// TotalProgressStepsReceived and RaiseUpdatePrerequisites with
    /// ValidationMessageEntitiesReceived.
    /// </summary>
    public interface IMessageManager
    {
        event EventHandler<EventArgs> UiApplyReceived;
        event EventHandler<EventArgs> UiCancelledReceived;
        event EventHandler<EventArgs> UpdateProgressReceived;
        event EventHandler<TotalProgressStepsEventArgs> TotalProgressStepsReceived;
        event EventHandler<InstallationFinishedEventArgs> InstallationFinishedReceived;
        event EventHandler<EventArgs> InstallationStartedReceived;
        event EventHandler<UpdatePrerequisitesEventArgs> ValidationMessageEntitiesReceived;
        event EventHandler<EventArgs> NavigateToWelcomeViewReceived;
        event EventHandler<UpdateProgressTextEventArgs> UpdateProgressTextReceived;
        event EventHandler<EventArgs> UiInstallReceived;
        event EventHandler<EventArgs> UiFinishedReceived;
        event EventHandler<EventArgs> RollbackFailedReceived;
        event EventHandler<EventArgs> InstallationFailedReceived;

        void RaiseUiApply();
        void RaiseUiCancelled();
        void RaiseCalculatedTotalSteps(int totalSteps);
        void RaiseUpdateProgress();
        /// <summary>
        /// Carries the outcome shown at the end: whether it succeeded, an error message, and a
        /// separate warning flag.
        /// </summary>
        void RaiseInstallationFinished(bool isInstall, string displayName, string productName, bool result, string errorMessage, bool warning);
        void RaiseInstallationStarted();
        void RaiseUpdatePrerequisites(List<ValidationMessageEntity> validationMessages);
        void RaiseNavigateToWelcomeView();
        void RaiseUpdateProgressText(string progressText);
        void RaiseUiInstall();
        void RaiseUiFinished();
        void RaiseRollbackFailed();
        void RaiseInstallationFailed();
    }
}
