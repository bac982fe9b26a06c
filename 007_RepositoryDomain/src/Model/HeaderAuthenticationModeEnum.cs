/*
 * Header sign-in modes; None aliases NotAllowed (0) and NotApplicable aliases Undefined (3).
 */
namespace Repository.Domain.Model
{
    public enum HeaderAuthenticationModeEnum
    {
        NotAllowed,
        StaticUserDirectory,
        DynamicUserDirectory,
        Undefined,
        None = NotAllowed,
        NotApplicable = Undefined
    }
}
