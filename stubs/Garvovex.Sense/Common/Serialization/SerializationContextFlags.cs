// Stand-in for the maker's Garvovex.Sense.Common.Serialization.SerializationContextFlags: what an
// entity's serialization may include.
using System;

namespace Garvovex.Sense.Common.Serialization
{
    [Flags]
    public enum SerializationContextFlags
    {
        None = 0,
        /// <summary>Secret values (passwords, client secrets) are written too.</summary>
        IncludeMasked = 1
    }
}
