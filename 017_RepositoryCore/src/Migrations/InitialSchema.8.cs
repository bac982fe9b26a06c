namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed partial class InitialSchema : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Left empty: a database that holds no explicit migration gets the model's schema from
        /// MigrateRepositoryDatabaseToLatestVersion (an automatic migration), not from here.
        /// </summary>
        public override void Up()
        {
        }
    }
}
