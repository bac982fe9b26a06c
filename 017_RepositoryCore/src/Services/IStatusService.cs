/*
 * The Initialize and Terminate lifecycle, which StatusService gets from the Service base class.
 */
namespace Repository.Core.Services
{
    public interface IStatusService
    {
        void Initialize();
        void Terminate();
    }
}
