/*
 * Adds or updates the analyzer time access type from a license container.
 */
namespace Repository.Core.Licensing
{
    public interface IAnalyzerTimeAccessTypeUtil
    {
        void AddOrUpdateAnalyzerTimeAccessType(ILicenseContainer license);
    }
}
