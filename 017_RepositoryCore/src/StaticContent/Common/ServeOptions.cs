using System;

namespace Repository.Core.StaticContent.Common
{
    /// <summary>
    /// Where extensions and themes should be available. (Bit mask value)
    /// </summary>
    [Flags]
    public enum ServeOptions
    {
        /// <summary>
        /// Central Node
        /// </summary>
        Central = 0x01,

        /// <summary>
        /// Central Node Disabled
        /// </summary>
        Rim = 0x02,

        /// <summary>
        /// Client managed
        /// </summary>
        Web = 0x04
    }
}
