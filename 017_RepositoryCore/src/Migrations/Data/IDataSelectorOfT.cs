namespace Repository.Core.Migrations.Data
{
    /// <summary>
    /// A selector whose column values are read as T.
    /// </summary>
    public interface IDataSelector<T> : IDataSelector
    {
    }

    /// <summary>
    /// A provider that yields values of the destination column's type.
    /// </summary>
    public interface IDataProvider<out TDestination> : IDataProvider
    {
    }

    /// <summary>
    /// The data migrator of one migration; its standard columns are those of the version it was
    /// created for.
    /// </summary>
    public interface IDbDataMigrator<TDbMigration> : IDbDataMigrator
        where TDbMigration : System.Data.Entity.Migrations.DbMigration
    {
    }
}
