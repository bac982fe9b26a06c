/*
 * Declares a validator that checks an entity's custom properties and returns any broken rules.
 */
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System.Collections.Generic;

namespace Repository.Core.Validation.Common
{
	public interface ICustomPropertiesValidator
	{
		IEnumerable<IBrokenRule> ValidateCustomProperties<T>(T entity)
			where T : class, ICustomPropertiesObject, IRepositoryObject;
	}
}
