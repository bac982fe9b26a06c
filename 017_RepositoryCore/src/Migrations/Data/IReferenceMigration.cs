
/*
 * Gives a reference migration its own type over ISingleReference, adding nothing.
 */
namespace Repository.Core.Migrations.Data
{
    public interface IReferenceMigration : ISingleReference
    {
    }
}
