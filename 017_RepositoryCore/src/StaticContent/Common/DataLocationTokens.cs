/*
 * Defines percent-wrapped token strings for named location roots; four are compile-time constants,
 * while the two connector tokens are static fields whose values are read at run time.
 */
namespace Repository.Core.StaticContent.Common
{
    public static class DataLocationTokens
    {
        public const string WEB_ROOT           = "%WebRoot%";
        public const string STATICCONTENT_ROOT = "%StaticContentRoot%";
        public const string ARCHIVEDLOGS_ROOT  = "%ArchivedLogsRoot%";
        public const string REPOSITORY_ROOT    = "%RepositoryRoot%";
        public static string CUSTOM_CONNECTORS_32_ROOT = "%CustomConnectors32%";
        public static string CUSTOM_CONNECTORS_64_ROOT = "%CustomConnectors64%";
    }
}
