
namespace Repository.Core.Database.Information
{
    public interface IRepositoryDatabaseInformation
    {
        string ConnectionStringName { get; }
        string DefaultDatabaseName { get; }
    }
}
