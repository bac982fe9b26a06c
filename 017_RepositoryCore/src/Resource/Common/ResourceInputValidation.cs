/*
 * Checks that an update body agrees with the id it is addressed to, then stamps that id onto it.
 */
using System;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Domain.Model.Interfaces;
using Repository.Localization;
using Repository.Core.Validation;

namespace Repository.Core.Resource.Common
{
    public static class ResourceInputValidation
    {
        public static void ValidateUpdate<T>(Guid id, T item)
            where T : class, IRepositoryObject
        {
            // An empty ID counts as unspecified and is accepted; only a non-empty ID that differs
            // from id is rejected.
            if (item.ID != Guid.Empty && id != item.ID)
            {
                throw new ValidationFailedException(new BrokenRule((ISchemaPathObject) item,
                    () => QRS.repository_core_resource_common_resourceinputvalidation_id_mismatch));
            }

            item.ID = id;
        }
    }
}
