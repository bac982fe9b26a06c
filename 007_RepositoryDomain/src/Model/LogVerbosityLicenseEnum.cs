/*
 * License log verbosity: Info is 0 and the default, Debug is 1.
 */
namespace Repository.Domain.Model
{
    public enum LogVerbosityLicenseEnum
    {
        Info,
        Debug
    }
}
