/*
 * Static content engine that can be activated and deactivated.
 */
namespace Repository.Core.Communication
{
    public interface IStaticContentEngine
    {
        void Activate();
        void Deactivate();
    }
}
