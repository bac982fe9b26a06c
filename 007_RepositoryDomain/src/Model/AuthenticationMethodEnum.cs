/*
 * Lists sign-in methods; Ntlm shares value 0 with Ticket, so the two cannot be told apart.
 */
namespace Repository.Domain.Model
{
    public enum AuthenticationMethodEnum
    {
        Ticket,
        HeaderStaticUserDirectory,
        HeaderDynamicUserDirectory,
        SAML,
        JWT,
        OIDC,
        Ntlm = Ticket
    }
}
