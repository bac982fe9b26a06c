/*
 * Transaction kinds; None is 0, so an unset value reads None.
 */
namespace Repository.Core.Repository.Common
{
    public enum TransactionType
    {
        None,
        Normal,
        ServerNodeRegistration,
        Synchronization
    }
}
