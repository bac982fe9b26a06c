/*
 * Operation kinds add, update, delete, duplicate and AddOrUpdate, numbered 0 to 4.
 */
namespace Repository.Domain.Model
{
    public enum QOperationEnum
    {
        add,
        update,
        delete,
        duplicate,
        AddOrUpdate
    }
}
