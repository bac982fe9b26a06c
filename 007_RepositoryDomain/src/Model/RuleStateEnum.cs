/*
 * Rule states; Undefined is 0, then TaskSuccessful and TaskFail.
 */
namespace Repository.Domain.Model
{
    public enum RuleStateEnum
    {
        Undefined,
        TaskSuccessful,
        TaskFail
    }
}
