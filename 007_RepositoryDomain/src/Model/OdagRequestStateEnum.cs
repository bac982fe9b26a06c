/*
 * Request states numbered 0 to 10 in declared order; validating is 0 and failedAck is 10.
 */
namespace Repository.Domain.Model
{
    public enum OdagRequestStateEnum
    {
        validating,
        queued,
        invalid,
        hold,
        loading,        
        canceled,
        failed,
        succeeded,
        canceling,
        canceledAck,
        failedAck
    }
}
