/*
 * Combines the rules-engine resource object and transient object contracts with a settable Name.
 */
using Garvovex.RulesEngine.Interfaces;

namespace Repository.Core.Security
{
    public interface IRepositoryTransientObject : IResourceObject, ITransientObject 
    {
        string Name { get; set; }
    }
}
