/*
 * Node types; Undefined is 0, so unlike NodePurposeEnum, Central here is 1, not 0.
 */
namespace Repository.Domain.Model
{
    public enum NodeTypeEnum
    {
        Undefined,
        Central,
        Rim
    }
}
