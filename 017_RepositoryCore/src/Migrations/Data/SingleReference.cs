/*
 * Stores a referring column and its ReferringTable, both fixed at construction because the
 * properties have no setters.
 */
namespace Repository.Core.Migrations.Data
{
    internal class SingleReference : ISingleReference
    {
        public SingleReference(string referringColumn, ReferringTable referringTable)
        {
            ReferringColumn = referringColumn;
            ReferringTable = referringTable;
        }

        public string ReferringColumn { get; }
        public ReferringTable ReferringTable { get; }
    }

}
