/*
 * Log levels ordered from Off (0) to Trace (6), so numeric comparisons follow this order.
 */
namespace Repository.Domain.Model
{
    public enum LogLevelEnum
    {
        Off,
        Fatal,
        Error,
        Warning,
        Info,
        Debug,
        Trace
    }   
}
