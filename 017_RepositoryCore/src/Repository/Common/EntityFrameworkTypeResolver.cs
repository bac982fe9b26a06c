/*
 * Resolves a runtime type, such as an Entity Framework proxy type, to its underlying entity type.
 */
using System;
using System.Data.Entity.Core.Objects;
using Garvovex.Sense.Common;

namespace Repository.Core.Repository.Common;

public class EntityFrameworkTypeResolver : ITypeResolver
{
    public Type GetType(Type type)
    {
        return ObjectContext.GetObjectType(type);
    }
}
