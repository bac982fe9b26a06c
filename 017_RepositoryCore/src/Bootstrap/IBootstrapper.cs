/*
 * A named bootstrap step that installs or uninstalls itself for a given bootstrap state.
 */
namespace Repository.Core.Bootstrap
{
    public interface IBootstrapper
    {
        string GetName();

        /// <summary>
        /// Install
        /// </summary>
        void Install(BootstrapState bootstrapState);

        /// <summary>
        /// Uninstall
        /// </summary>
        void Uninstall(BootstrapState bootstrapState);
    }
}
