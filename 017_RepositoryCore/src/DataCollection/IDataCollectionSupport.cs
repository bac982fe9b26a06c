/*
 * Manages terms acceptance for data collection. It adds or updates acceptance for an optional
 * user, reads it, removes it together with opt-out, and opts in.
 */
using Repository.Domain.Model;

namespace Repository.Core.DataCollection
{
    public interface IDataCollectionSupport
    {
        TermsAcceptance AddUpdateTermsAcceptance(User user = null, bool appendPrivileges = false);

        void RemoveTermsAcceptanceAndOptOut();

        TermsAcceptance GetTermsAcceptance(bool appendPrivileges = false);

        void OptIn();
    }
}
