/*
 * Link states active, disabled, decommissioned and incomplete, numbered 0 to 3.
 */
namespace Repository.Domain.Model
{
    public enum OdagLinkStatusEnum
    {
        active,
        disabled,
        decommissioned,
        incomplete
    }
}
