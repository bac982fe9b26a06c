/*
 * Declares, for any class implementing IPersistableObject, lookups of its EntityMap and its insert
 * and update QuerySets on an IDatabaseContext.
 */
using EntityFramework.Extensions;
using EntityFramework.Mapping;
using Repository.Core.Repository.Database.Common;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Repository.Common
{
    public interface IEntityFrameworkExtendedWrapper
    {
        EntityMap GetMap<T>(IDatabaseContext context) where T : class, IPersistableObject;
        QuerySet GetInsertQuerySet<T>(IDatabaseContext context) where T: class, IPersistableObject;
        QuerySet GetUpdateQuerySet<T>(IDatabaseContext context) where T: class, IPersistableObject;
    }
}
