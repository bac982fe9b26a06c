
namespace Repository.Core.Database.Information
{
    public interface IAdminDatabaseInformation
    {
        string ConnectionStringName { get; }
        string DefaultDatabaseName { get; }
    }
}
