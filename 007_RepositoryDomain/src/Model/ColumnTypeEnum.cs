/*
 * Column kinds numbered 0 to 4; Qri64 shares value 4 with Privileges.
 */
namespace Repository.Domain.Model
{
    public enum ColumnTypeEnum
    {
        Undefined,
        Property,
        Function,
        List,
        Privileges,
        Qri64 = Privileges
    }
}
