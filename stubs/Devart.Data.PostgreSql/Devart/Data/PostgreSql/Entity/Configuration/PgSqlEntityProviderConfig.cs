// Stand-in for Devart.Data.PostgreSql.Entity.Configuration.PgSqlEntityProviderConfig: provider-wide settings read by
// the migration SQL generator.
namespace Devart.Data.PostgreSql.Entity.Configuration
{
    public sealed class PgSqlEntityProviderConfig
    {
        public static PgSqlEntityProviderConfig Instance { get; } = new PgSqlEntityProviderConfig();

        public CodeFirstOptions CodeFirstOptions { get; } = new CodeFirstOptions();
    }

    public sealed class CodeFirstOptions
    {
        /// <summary>
        /// When set, generated constraint and index names longer than PostgreSQL's 63-character limit are cut to it,
        /// so the names the generator writes are the names the server keeps.
        /// </summary>
        public bool TruncateLongDefaultNames { get; set; }
    }
}
