/*
 * Works out how many processor cores a licence lets one engine service use, and trims core
 * bitmasks down to an allowed number of set bits. GetAllowedNumberOfCoresForNode hands cores to
 * nodes one at a time, round by round, up to each node's bitmask capacity. Filter keeps masks
 * whole in order until the allowance runs out, then clears bits through UnsetBits. CountBits is
 * the shared bit counter for both paths.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Repository.Domain.Model;

namespace Repository.Core.Licensing
{
    public class CoreBitmaskFilter : ICoreBitmaskFilter
    {
        /// <summary>
        /// Returns 0 when the engine service belongs to no node. Capacity per node is the total set
        /// bits across all eight persisted masks of every engine service it hosts. Each node is
        /// keyed by its first engine service's Settings.ID, so those IDs must be distinct or Add
        /// throws.
        /// </summary>
        public int GetAllowedNumberOfCoresForNode(List<ServerNodeConfiguration> nodes, EngineService currentEngineService,
            int numberOfCores)
        {
            if (!nodes.SelectMany(node => node.EngineServices.Select(e => e.ID)).Contains(currentEngineService.ID))
            {
                return 0;
            }
            //Put the central node first in the list.
            var sortedNodes = nodes.OrderByDescending(node => node.IsCentral).ToList();

            Dictionary<Guid, int> nodesCapacity = new Dictionary<Guid, int>();
            // Number of cores assigned to each engine
            Dictionary<Guid, int> nodesCore = new Dictionary<Guid, int>();

            //Check how many core's each node is supporting
            foreach (var node in sortedNodes)
            {
                nodesCapacity.Add(node.EngineServices[0].Settings.ID, node.EngineServices.Sum(engines =>
                    (new[]
                    {
                        engines.Settings.MaxCoreMaskPersisted,
                        engines.Settings.MaxCoreMaskHiPersisted,
                        engines.Settings.MaxCoreMaskGrp1Persisted,
                        engines.Settings.MaxCoreMaskGrp1HiPersisted,
                        engines.Settings.MaxCoreMaskGrp2Persisted,
                        engines.Settings.MaxCoreMaskGrp2HiPersisted,
                        engines.Settings.MaxCoreMaskGrp3Persisted,
                        engines.Settings.MaxCoreMaskGrp3HiPersisted
                    }).Sum(CountBits)));

                // We start by adding 0 core support to all nodes
                nodesCore.Add(node.EngineServices[0].Settings.ID, 0);
            }

            // Case there is at least one node supporting at least 1 core, split resource exaustively between
            // all the nodes.
            while (numberOfCores > 0 && nodesCapacity.Sum(node => node.Value) > 0)
            {
                // Each pass gives one core to every node with capacity left, so cores spread
                // evenly. Example: 5 cores, capacities 4 and 1 end as 4 and 1; with 3 cores and
                // capacities 4 and 4, the node visited first in a pass gets 2.
                foreach (Guid engineId in nodesCore.Keys.ToList())
                {
                    if (numberOfCores > 0 && nodesCapacity[engineId] > 0)
                    {
                        numberOfCores--;
                        nodesCore[engineId]++;
                        nodesCapacity[engineId]--;
                    }
                }
            }

            return nodesCore[currentEngineService.Settings.ID];
        }

        /// <summary>
        /// Returns false and hands back the same array when the total bits already fit. Otherwise
        /// masks are copied in order until the running total passes the allowance; that mask loses
        /// the excess and every later entry stays 0. Example: allowance 5, masks 0b111 and 0b1111
        /// give 0b111 and 0b0011.
        /// </summary>
        public bool Filter(int allowedNumberOfBits, int[] bitmasks, out int[] validBitmasks)
        {
            int[] numberOfBits = new int[bitmasks.Count()];
            int numberOfBitsTotal = 0;
            for (int i = 0; i < bitmasks.Count(); i++)
            {
                numberOfBits[i] = CountBits(bitmasks[i]);
                numberOfBitsTotal += numberOfBits[i];
            }

            if (numberOfBitsTotal <= allowedNumberOfBits)
            {
                validBitmasks = bitmasks;
                return false;
            }
            validBitmasks = new int[bitmasks.Count()];
            int numberOfBitsSumUp = 0;
            for (int i = 0; i < bitmasks.Count(); i++)
            {
                numberOfBitsSumUp += numberOfBits[i];
                if (numberOfBitsSumUp > allowedNumberOfBits)
                {
                    validBitmasks[i] = UnsetBits(numberOfBitsSumUp - allowedNumberOfBits, bitmasks[i]);
                    break;
                }
                validBitmasks[i] = bitmasks[i];
            }
            return true;
        }

        [SuppressMessage("Microsoft.Usage", "CA2233:OperationsShouldNotOverflow", MessageId = "i-1",
            Justification = "For this bit operation the overflow is no problem")]
        public int CountBits(Int32 i)
        {
            // Taken from http://stackoverflow.com/questions/109023/how-to-count-the-number-of-set-bits-in-a-32-bit-integer
            int count = 0;
            // Each i &= i - 1 clears the lowest set bit, so the loop runs once per set bit: 12
            // (1100) becomes 8, then 0, giving 2. For int.MinValue, i - 1 wraps to int.MaxValue in
            // the default unchecked context, so negatives also end at 0.
            while (i != 0)
            {
                int v = i;
                i &= (v - 1);
                count++;
            }
            return count;
        }

        private int UnsetBits(int numberOfBitsToUnset, int bitmask)
        {
            // Clears set bits from bit 31 downward, so the highest cores go first: 0b1011 with 2
            // to unset becomes 0b0001. Shifting the unsigned constant avoids the sign extension
            // that >> on a negative int would bring.
            for (int bitIndex = 0; bitIndex < sizeof(int) * 8 && numberOfBitsToUnset > 0; bitIndex++)
            {
                if ((bitmask & unchecked((int)(0x80000000u >> bitIndex))) != 0)
                {
                    bitmask &= ~unchecked((int)(0x80000000u >> bitIndex));
                    numberOfBitsToUnset--;
                }
            }
            return bitmask;
        }
    }
}
