/*
 * Declares Limit, taking an EngineService and a core count, returning bool.
 */
using Repository.Domain.Model;

namespace Repository.Core.Licensing
{
    public interface IMaxCoreMaskLimiter
    {
        bool Limit(EngineService engineService, int numberOfCores);
    }
}
