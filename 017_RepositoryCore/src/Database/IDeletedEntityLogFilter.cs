/*
 * Decides, by entity type, whether that type is included.
 */
using System;

namespace Repository.Core.Database
{
    public interface IDeletedEntityLogFilter
    {
        bool Include(Type type);
    }
}
