/*
 * Outcome of creating a cloud app, with the created entity or an error.
 */
namespace Repository.Core.Cloud
{
    public class AppCreateResult
    {
        public bool Success;
        public CloudAppEntity CreatedAppEntity;
        public string ErrorMessage;
    }
}
