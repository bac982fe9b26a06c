namespace Repository.Core.Bootstrap
{
    public interface IBootstrapHandler
    {
        /// <summary>
        /// Call before Bootstrap.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Run bootstrappers which has been registered.
        /// See <see cref="T:Repository.Core.BootstrapMode"/> for more details.
        /// </summary>
        void Bootstrap(BootstrapState bootstrapState);

        /// <summary>
        /// Indicates if database is in use.
        /// </summary>
        /// <returns>True if bootstrapping requires database access.</returns>
        bool RequiresDatabaseAccess();
    }
}
