/*
 * Core count and bitmask helpers: they work out the allowed cores for a node, filter bitmasks by
 * an allowed bit count and count set bits.
 */
using Garvovex.Sense.Common;
using Repository.Domain.Model;
using System.Collections.Generic;

namespace Repository.Core.Licensing
{
    public interface ICoreBitmaskFilter
    {
        int GetAllowedNumberOfCoresForNode(List<ServerNodeConfiguration> nodesWithEngines, EngineService currentEngineService, int numberOfCores);
        bool Filter(int allowedNumberOfBits, int[] bitmasks, out int[] validBitmasks);
        int CountBits(int i);
    }
}
