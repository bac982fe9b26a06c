/*
 * Column function names Count (0), Min (1) and Max (2).
 */
namespace Repository.Domain.Util
{
    public enum TableColumnFunctionName
    {
        Count,
        Min,
        Max
    }
}
