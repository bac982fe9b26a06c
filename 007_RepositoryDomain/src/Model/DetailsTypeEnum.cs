/*
 * Severity of a detail entry; Error is 0 and Information is 2.
 */
namespace Repository.Domain.Model
{
    public enum DetailsTypeEnum
    {
        Error,
        Warning,
        Information
    }
}
