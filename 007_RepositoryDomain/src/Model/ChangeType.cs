/*
 * Change kinds; Undefined is 0, so an unset value reads as Undefined.
 */
namespace Repository.Domain.Model
{
    public enum ChangeType
    {
        Undefined,
        Add,
        Update,
        Delete
    }
}
