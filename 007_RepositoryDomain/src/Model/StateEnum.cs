/*
 * Progress states: Queued (0), Ongoing, Successful, Failed, Cancelled (4).
 */
namespace Repository.Domain.Model
{
    public enum StateEnum
    {
        Queued,
        Ongoing,
        Successful,
        Failed,
        Cancelled
    }
}
