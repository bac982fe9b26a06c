using System;

namespace Repository.Core.BackgroundWork
{
    /// <summary>
    /// Represents a Garvovex background task which can perform background work.
    /// </summary>
    public interface IBackgroundWork
    {
        /// <summary>
        /// Gets the name of this instance.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets a description of this instance.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Specifies if this instance has had its schedule reset.
        /// </summary>
        bool Unscheduled { get; }

        /// <summary>
        /// Specifies if this instance has been through a complete cycle.
        /// </summary>
        bool IsComplete { get; }

        /// <summary>
        /// Gets or sets the enqueue time of this.
        /// </summary>
        DateTime? EnqueueTime { get; set; }

        /// <summary>
        /// Gets the TimeSpan of the last execution if this work has been run at least once.
        /// </summary>
        TimeSpan? LastExecutionDuration { get; }

        /// <summary>
        /// Gets the total time of executions of this work since its startup.
        /// </summary>
        TimeSpan TotalExecutionDuration { get; }

        /// <summary>
        /// Runs one cycle of the work.
        /// </summary>
        void Execute();

        void Unschedule();

        /// <summary>
        /// Claims the work so that only one executor runs it at a time.
        /// </summary>
        bool TryReserve();

        /// <summary>
        /// Releases a claim taken by TryReserve.
        /// </summary>
        bool TryRelease();
    }
}
