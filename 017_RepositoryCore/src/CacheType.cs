namespace Repository.Core
{
    /// <summary>
    /// The service's caches that the internal management resource reports on and invalidates, one
    /// by one or All together.
    /// </summary>
    public enum CacheType
    {
        All = 0,
        UserCache,
        Security,
        Rule,
        CustomPropertyDefinitionCache,
        ExtensionSchemaCache
    }
}
