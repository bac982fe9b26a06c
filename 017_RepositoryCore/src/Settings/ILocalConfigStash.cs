namespace Repository.Core.Settings
{
    /// <summary>
    /// Available LocalConfig keys.
    /// </summary>
    public enum LocalConfigKey
    {
        /// <summary>
        /// LocalConfigKey.ServerNodeConfigurationID
        /// </summary>
        ServerNodeConfigurationID = 0,

        /// <summary>
        /// LocalConfigKey.NodeDisabled
        /// </summary>
        NodeDisabled = 1
    }

    /// <summary>
    /// defines the available cache options
    /// </summary>
    public enum LocalConfigCachePolicy
    {
        /// <summary>
        /// Get the value from cache if possible, otherwise from database
        /// </summary>
        Cached = 0,

        /// <summary>
        /// Always go to the database to fetch the config value and also updates the cache with the value
        /// </summary>
        Fresh = 1
    }

    /// <summary>
    /// Provides an interface to interact with the LocalConfigStash
    /// </summary>
    public interface ILocalConfigStash
    {
        /// <summary>
        /// Fetches a local setting string value.
        /// Will return stored value from cache (or database if cachePolicy is set accordingly).
        /// </summary>
        /// <param name="key">Key to fetch value of</param>
        /// <param name="cachePolicy">See LocalConfigCachePolicy. Defaults to Cached</param>
        /// <returns>Local setting value or null if non existant</returns>
        string Get(LocalConfigKey key, LocalConfigCachePolicy cachePolicy = LocalConfigCachePolicy.Cached);

        /// <summary>
        /// Fetches a local setting typed value or 'defaultValue' if not found
        /// </summary>
        /// <typeparam name="T">Supports int, bool</typeparam>
        /// <param name="key">Key to fetch value of</param>
        /// <param name="defaultValue">Default value or 'default(T)'</param>
        /// <param name="cachePolicy">>See LocalConfigCachePolicy. Defaults to Cached</param>
        /// <returns>Parsed value or 'defaultValue' if not found</returns>
        T Get<T>(LocalConfigKey key, T defaultValue = default(T), LocalConfigCachePolicy cachePolicy = LocalConfigCachePolicy.Cached);

        /// <summary>
        /// Sets a local setting string value
        /// </summary>
        /// <param name="key">Setting to set</param>
        /// <param name="value">Value to set</param>
        void Set(LocalConfigKey key, string value);
        
        /// <summary>
        /// Sets a local setting typed value
        /// </summary>
        /// <param name="key">Setting to set</param>
        /// <param name="value">Value to set in string format</param>
        void Set<T>(LocalConfigKey key, T value);

        /// <summary>
        /// Resets the cached hostname which is fetched from the database upon service start.
        /// </summary>
        void ResetLocalHostname();
    }
}
