/*
 * Installed is 0 and Added is 1; Dynamic is another name for Added.
 */
namespace Repository.Domain.Model
{
    public enum CreationTypeEnum
    {
        Installed,
        Added,
        Dynamic = Added
    }
}
