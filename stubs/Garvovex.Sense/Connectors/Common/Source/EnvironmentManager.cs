// Stand-in for the maker's connector SDK environment manager (Garvovex.Connectors.Common.Source):
// what the connector process runs as.
using System;

namespace Garvovex.Connectors.Common.Source
{
    public abstract class EnvironmentManager
    {
        public virtual bool Is64BitProcess => Environment.Is64BitProcess;
    }
}
