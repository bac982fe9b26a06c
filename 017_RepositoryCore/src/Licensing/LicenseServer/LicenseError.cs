/*
 * Holds an error message and an error type as plain strings with no serialization attributes.
 */
namespace Repository.Core.Licensing.LicenseServer
{
    public class LicenseError
    {
        public string ErrorMessage { get; set; }

        public string ErrorType { get; set; }
    }
}
