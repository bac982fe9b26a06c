/*
 * Acts as a central event hub for the installer: each Raise method fires one matching event
 * through SafeRaise, always passing null as the sender, so subscribers learn what happened but not
 * who raised it. The EventArgs classes carry data for the events that need it: the total number of
 * progress steps, the outcome of an install or uninstall, prerequisite validation messages and
 * progress text. The other events carry no data. The class holds no state beyond its event
 * subscriptions and sets no order of calls, so any sequencing comes from the callers.
 */
using System;
using System.Collections.Generic;
using Garvovex.Installer.Localization;
using Garvovex.Installer.Utility.Interfaces;
using Garvovex.Installer.Utility.Prerequisite;

namespace Garvovex.Installer.Utility.Messaging
{
    #region EventArgs

    /// <summary>
    /// Payload type for a finished-UI action; RaiseUiFinished does not create it, so no Raise
    /// method in this class uses it.
    /// </summary>
    public class UiFinishedEventArgs : EventArgs
    {
        public UiFinishedActionEnum UiFinishedAction { get; set; }
    }

    public class TotalProgressStepsEventArgs : EventArgs
    {
        /// <summary>
        /// Subscribers to TotalProgressStepsReceived read the count under this exact property name.
        /// </summary>
        public int TotaltSteps { get; set; }
    }

    /// <summary>
    /// Outcome of one install or uninstall run; IsInstall tells which. Result and Warning are
    /// independent flags, so a successful run can also carry a warning.
    /// </summary>
    public class InstallationFinishedEventArgs : EventArgs
    {
        public bool IsInstall { get; set; }
        public string DisplayName { get; set; }
        public string ProductName { get; set; }
        public bool Result { get; set; }
        public string ErrorMessage { get; set; }
        public bool Warning { get; set; }
    }

    /// <summary>
    /// Payload type for telling install from uninstall; no Raise method in this class creates it.
    /// </summary>
    public class InstallationOperationEventArgs : EventArgs
    {
        public bool IsInstall { get; set; }
    }

    public class UpdatePrerequisitesEventArgs : EventArgs
    {
        /// <summary>
        /// Public field rather than a property; it stores the caller's list by reference, so later
        /// changes to that list are visible to subscribers.
        /// </summary>
        public List<ValidationMessageEntity> ValidationMessageEntities;
    }

    public class UpdateProgressTextEventArgs : EventArgs
    {
        public string ProgressText { get; set; }
    }

    #endregion

    public class MessageManager : IMessageManager
    {
        #region Events to Raise

        /// <summary>
        /// Signifies we need to apply the current View thought the UiManager.
        /// </summary>
        public event EventHandler<EventArgs> UiApplyReceived;

        /// <summary>
        /// Signifies user has navigated back to the Welcome view.
        /// </summary>
        public event EventHandler<EventArgs> UiCancelledReceived;

        /// <summary>
        /// Raised with EventArgs.Empty passed explicitly, unlike the other data-less events here,
        /// which use the single-argument SafeRaise overload.
        /// </summary>
        public event EventHandler<EventArgs> UpdateProgressReceived;

        public event EventHandler<TotalProgressStepsEventArgs> TotalProgressStepsReceived;

        public event EventHandler<InstallationFinishedEventArgs> InstallationFinishedReceived;

        public event EventHandler<EventArgs> InstallationStartedReceived;

        #endregion

        /// <summary>
        /// Delivers prerequisite results, such as the lists PrerequisiteValidator builds, wrapped
        /// in UpdatePrerequisitesEventArgs.
        /// </summary>
        public event EventHandler<UpdatePrerequisitesEventArgs> ValidationMessageEntitiesReceived;

        public event EventHandler<EventArgs> NavigateToWelcomeViewReceived;

        public event EventHandler<UpdateProgressTextEventArgs> UpdateProgressTextReceived;

        #region EventRaisers

        public event EventHandler<EventArgs> UiInstallReceived;

        #endregion

        public event EventHandler<EventArgs> UiFinishedReceived;
        public event EventHandler<EventArgs> RollbackFailedReceived;
        public event EventHandler<EventArgs> InstallationFailedReceived;

        #region Raise events

        public void RaiseUiApply()
        {
            UiApplyReceived.SafeRaise(null);
        }

        public void RaiseUiCancelled()
        {
            UiCancelledReceived.SafeRaise(null);
        }

        /// <summary>
        /// Wraps the count in TotalProgressStepsEventArgs without a range check, so zero or
        /// negative values reach subscribers unchanged.
        /// </summary>
        public void RaiseCalculatedTotalSteps(int totalSteps)
        {
            TotalProgressStepsReceived.SafeRaise(null, new TotalProgressStepsEventArgs
            {
                TotaltSteps = totalSteps
            });
        }

        public void RaiseUpdateProgress()
        {
            UpdateProgressReceived.SafeRaise(null, EventArgs.Empty);
        }

        /// <summary>
        /// Packs all six arguments into one InstallationFinishedEventArgs, so subscribers get the
        /// whole outcome in a single event; strings are passed through without null checks.
        /// </summary>
        public void RaiseInstallationFinished(bool isInstall, string displayName, string productName, bool result, string errorMessage, bool warning)
        {
            InstallationFinishedReceived.SafeRaise(null, new InstallationFinishedEventArgs()
            {
                IsInstall = isInstall,
                Result = result,
                ErrorMessage = errorMessage,
                DisplayName = displayName,
                ProductName = productName,
                Warning = warning
            });
        }

        public void RaiseInstallationStarted()
        {
            InstallationStartedReceived.SafeRaise(null);
        }

        /// <summary>
        /// A null or empty list is forwarded as is; subscribers must handle both.
        /// </summary>
        public void RaiseUpdatePrerequisites(List<ValidationMessageEntity> validationMessages)
        {
            ValidationMessageEntitiesReceived.SafeRaise(null, new UpdatePrerequisitesEventArgs() { ValidationMessageEntities = validationMessages });
        }

        public void RaiseNavigateToWelcomeView()
        {
            NavigateToWelcomeViewReceived.SafeRaise(null);
        }

        /// <summary>
        /// progressText is forwarded unchanged, including null.
        /// </summary>
        public void RaiseUpdateProgressText(string progressText)
        {
            UpdateProgressTextReceived.SafeRaise(null, new UpdateProgressTextEventArgs() { ProgressText = progressText });
        }

        #region RaisedEvents

        public void RaiseUiInstall()
        {
            UiInstallReceived.SafeRaise(null);
        }

        public void RaiseUiFinished()
        {
            UiFinishedReceived.SafeRaise(null);
        }

        public void RaiseRollbackFailed()
        {
            RollbackFailedReceived.SafeRaise(null);
        }

        public void RaiseInstallationFailed()
        {
            InstallationFailedReceived.SafeRaise(null);
        }

        #endregion

        #endregion
    }
}
