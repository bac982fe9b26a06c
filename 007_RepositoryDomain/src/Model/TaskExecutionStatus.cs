/*
 * Thirteen execution states numbered 0 to 12 in declared order; NeverStarted is 0 and the default,
 * and Reset is 12.
 */
namespace Repository.Domain.Model
{
    public enum TaskExecutionStatus
    {
        NeverStarted,
        Triggered,
        Started,
        Queued,
        AbortInitiated,
        Aborting,
        Aborted,
        FinishedSuccess,
        FinishedFail,
        Skipped,
        Retry,
        Error,
        Reset
    }
}
