/*
 * Verbosity levels; Levelnone aliases Off (0), and Notice (6) follows Debug.
 */
namespace Repository.Domain.Model
{
    public enum ServiceLogVerbosityEnum
    {
        Off,
        Fatal,
        Error,
        Warning,
        Info,
        Debug,
        Notice,
        Levelnone = Off
    }
}
