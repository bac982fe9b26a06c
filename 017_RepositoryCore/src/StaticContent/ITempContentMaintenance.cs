namespace Repository.Core.StaticContent
{
    /// <summary>
    /// Provides an interface for the TempContentMaintenance class.
    /// </summary>
    public interface ITempContentMaintenance
    {
        /// <summary>
        /// Uploads static content to the database if the timer does not include the APPROPRIATE_SERVICE_SHUTDOWN message
        /// </summary>
        void Stop();

        /// <summary>
        /// Scans static content folders for changes and uploads them to the database
        /// </summary>
        void Start();
    }
}
