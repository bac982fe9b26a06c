
/*
 * Gives the repository database's information its own type, adding no members.
 */
namespace Repository.Core.Database.Information
{
    public interface IRepositoryDatabaseInformation : ISenseDatabaseInformation
    {
    }
}
