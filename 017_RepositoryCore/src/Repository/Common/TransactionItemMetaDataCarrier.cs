/*
 * Holds a single settable boolean flag and no other state.
 */
namespace Repository.Core.Repository.Common
{
    public class TransactionItemMetaDataCarrier
    {
        public bool UpdateCausedSoftDelete { get; set; }
    }
}
