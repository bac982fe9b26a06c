/*
 * Holds, read-only after construction, a mapping table name and its two referring columns, one for
 * the source and one for the destination.
 */
namespace Repository.Core.Migrations.Data
{
    internal class MultiReference : IMultiReference
    {
        public MultiReference(string mappingTable, string sourceReferringColumn, string destinationReferringColumn)
        {
            MappingTable = mappingTable;
            SourceReferringColumn = sourceReferringColumn;
            DestinationReferringColumn = destinationReferringColumn;
        }

        public string MappingTable { get; }
        public string SourceReferringColumn { get; }
        public string DestinationReferringColumn { get; }
    }
}
