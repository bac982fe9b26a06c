namespace Repository.Core.StaticContent
{
    /// <summary>
    /// Provides an interface for the TempContentFolderPurger class.
    /// </summary>
    public interface ITempContentFolderPurger
    {
        /// <summary>
        /// Purges this instance.
        /// </summary>
        void Purge();
    }

}
