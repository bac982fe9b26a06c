/*
 * Adds nothing to SingleReference except the IReferenceMigration interface; its values go to the
 * base constructor.
 */
namespace Repository.Core.Migrations.Data
{
    internal class ReferenceMigration : SingleReference, IReferenceMigration
    {
        public ReferenceMigration(string referringColumn, ReferringTable referringTable)
            : base(referringColumn, referringTable)
        {
        }
    }
}
