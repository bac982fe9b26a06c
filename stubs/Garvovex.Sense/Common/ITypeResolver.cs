// Stand-in for the maker's Garvovex.Sense.Common.ITypeResolver: maps a runtime type (for example an Entity
// Framework proxy) to the type it stands for.
using System;

namespace Garvovex.Sense.Common
{
    public interface ITypeResolver
    {
        Type GetType(Type type);
    }
}
