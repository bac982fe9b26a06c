/*
 * Four item states; NoReference is 0, so default(TransactionItemState) reads NoReference.
 */
namespace Repository.Core.Repository.Common
{
    public enum TransactionItemState
    {
        NoReference,
        Inconclusive,
        Added,
        Deleted
    }
}
