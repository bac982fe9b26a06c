// Stand-in for the maker's Garvovex.Sense.Common.IParallelWrapper: runs an action for each item in parallel.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garvovex.Sense.Common
{
    public interface IParallelWrapper
    {
        void ForEach<T>(IEnumerable<T> items, Action<T> action);
    }

    public class ParallelWrapper : IParallelWrapper
    {
        public void ForEach<T>(IEnumerable<T> items, Action<T> action)
        {
            Parallel.ForEach(items, action);
        }
    }
}
