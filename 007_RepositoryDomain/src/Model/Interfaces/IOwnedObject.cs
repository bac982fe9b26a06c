/*
 * Adds an owning User to the rules engine's owned-resource contract.
 */
using Garvovex.RulesEngine.Interfaces;

namespace Repository.Domain.Model.Interfaces
{
    public interface IOwnedObject : IOwnedResourceObject
    {
        User Owner { get; set; }
    }
}
