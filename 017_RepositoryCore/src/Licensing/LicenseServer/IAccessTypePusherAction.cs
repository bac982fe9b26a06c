/*
 * Declares the Allotment kinds and batched pushes of professional and analyzer access types.
 */
namespace Repository.Core.Licensing.LicenseServer
{
    public enum Allotment
    {
        /// <summary>
        /// Unknown is the zero value, so default(Allotment) is Unknown.
        /// </summary>
        Unknown, 
        Professional,
        Analyzer,
        Analyzer_Time,
    }

    public interface IAccessTypePusherAction
    {
        int PushProfessionalAccessTypes(int batchSize);

        int PushAnalyzerAccessTypes(int batchSize);
    }
}
