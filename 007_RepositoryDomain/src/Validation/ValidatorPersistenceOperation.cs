/*
 * Persistence operations a validation check can target.
 */
namespace Repository.Domain.Validation
{
    public enum ValidatorPersistenceOperation
    {
        Undefined = 0,
        Add,
        Update,
        Delete,
        AddOrUpdate,
        Select,
        /// <summary>
        /// Alias of Add with the same underlying value, so the two compare equal.
        /// </summary>
        Post = Add
    }
}
