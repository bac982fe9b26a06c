using System.Diagnostics.CodeAnalysis;

namespace Repository.Core.Synchronization
{
    using System;

    /// <summary>
    /// Provides an interface for Synchronizer
    /// </summary>
    public interface ISynchronizer
    {
        /// <summary>
        /// Occurs when the minimum requirements certificate is received
        /// </summary>
        event EventHandler MinimumRequirementsMarkReceived;

        /// <summary>
        /// Occurs when last minimum requirements certificate has expired
        /// </summary>
        event EventHandler NodeDisabled;

        /// <summary>
        /// Check whether the synchronizer is enabled or not.
        /// </summary>
        bool IsEnabled { get; }

        /// <summary>
        /// Check whether the synchronizer is paused or not.
        /// </summary>
        bool IsPaused { get; }

        /// <summary>
        /// Raise MinimumRequirementsMarkReceived event indicating new minimum requirements
        /// certificate received
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "Suggestion considered. Suggestion rejected.")]
        void RaiseMinimumRequirementsMarkReceivedEvent();

        /// <summary>
        /// Raise event that node has been disabled
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "Suggestion considered. Suggestion rejected.")]
        void RaiseNodeDisabledEvent();

        /// <summary>
        /// Enables the synchronizer.
        /// </summary>
        void Enable();

        /// <summary>
        /// Disables the synchronizer.
        /// </summary>
        void Disable();

        /// <summary>
        /// Pauses the synchronizer.
        /// </summary>
        void Pause();

        /// <summary>
        /// Resumes the synchronizer, only effective if it has been paused.
        /// </summary>
        void Resume();

        /// <summary>
        /// Resets the synchronizer and its dependencies for a specific reason
        /// </summary>
        /// <param name="reason">The reason why the reset is being initiated</param>
        void Reset(ResetReason reason);
    }

    /// <summary>
    /// Enumerates the reasons for which a reset can be performed
    /// </summary>
    public enum ResetReason
    {
        /// <summary>
        /// Code-based migration is being initiated
        /// </summary>
        Migration,

        /// <summary>
        /// A backup is being restored
        /// </summary>
        Restore,

        /// <summary>
        /// The node is being recovered
        /// </summary>
        Recovery
    }
}
