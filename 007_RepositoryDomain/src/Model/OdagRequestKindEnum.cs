/*
 * Request kinds: single (0), multiple (1) and singlesub (2).
 */
namespace Repository.Domain.Model
{
    public enum OdagRequestKindEnum
    {
        single,
        multiple,
        singlesub
    }
}
