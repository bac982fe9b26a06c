/*
 * Declares one check, IsCentral, returning whether the node is central.
 */
using Garvovex.Sense.Logging;
using Repository.Core.Database;

namespace Repository.Core.Util
{
    public interface IDynamicNodeInformation
    {
        bool IsCentral();
    }
}
