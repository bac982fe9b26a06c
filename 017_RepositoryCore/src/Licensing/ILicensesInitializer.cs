/*
 * Declares a single parameterless Initialize entry point for licenses.
 */
namespace Repository.Core.Licensing
{
    public interface ILicensesInitializer
    {
        void Initialize();
    }
}
