/*
 * Modes a bootstrap can run in, including None and Logs.
 */
namespace Repository.Core
{
    public enum BootstrapMode
    {
        None,
        Default,
        Install,
        Uninstall,
        Logs
    }
}
