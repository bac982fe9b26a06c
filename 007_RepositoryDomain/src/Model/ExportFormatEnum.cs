/*
 * Export formats: Windows is 0 and the default; Pem is 1.
 */
namespace Repository.Domain.Model
{
    public enum ExportFormatEnum
    {
        Windows,
        Pem
    }
}
