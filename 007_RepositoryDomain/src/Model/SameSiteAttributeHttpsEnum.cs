/*
 * NoAttribute is 0 and distinct from None (1); Lax is 2, Strict 3.
 */
namespace Repository.Domain.Model
{
    public enum SameSiteAttributeHttpsEnum
    {
        NoAttribute,
        None,
        Lax,
        Strict
    }
}
