/*
 * Evaluation outcomes, implicitly numbered from Evaluated at 0 to Fail at 5.
 */
namespace Repository.Domain.Model
{
    public enum EvaluationStateEnum
    {
        Evaluated,
        ParseFailure,
        EvaluationFailure,
        Unknown,
        Pass,
        Fail
    }
}
