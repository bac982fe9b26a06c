/*
 * Adapts the repository layer to IObjectCreator. GetRootObject loads a root object by type and id
 * with security disabled, and CheckConflicts is delegated to that type's model repository.
 * CreatedDate is read and written by casting to IRepositoryObject. A type counts as a child or a
 * reference according to its RootObjectTypeAttribute.
 */
using System;
using System.Linq;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Core.Security;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Util
{
    public class RepositoryObjectCreator : IObjectCreator
    {
	    private readonly IRepositoryFactoryFacade _repositoryFactory;
	    private readonly IPrivileges _privileges;

	    public Guid ItemID { get; set; }

	    public RepositoryObjectCreator(IRepositoryFactoryFacade repositoryFactory, IPrivileges privileges)
	    {
		    _repositoryFactory = repositoryFactory;
		    _privileges = privileges;
	    }

        public object GetRootObject(Type rootType, Guid id, object item = null)
        {
	        IRepositoryObject result = null;
			// Security is disabled only around the lookup; the using scope ends before the result
			// is returned.
			using (_privileges.DisableSecurity())
			{
				result = _repositoryFactory
					.GetModelRepository(rootType)
					.GetBase(id);
			}
			return result;
        }

        public void CheckConflicts(Type rootType, object persistedItem, object updatedItem)
        {
			// Both items are cast to IRepositoryObject, so passing any other object throws
			// InvalidCastException before the repository sees them.
			_repositoryFactory.GetModelRepository(rootType)
							  .CheckConflicts(
								  (Domain.Model.Interfaces.IRepositoryObject) persistedItem,
								  (Domain.Model.Interfaces.IRepositoryObject) updatedItem);
        }

        public DateTime GetCreatedDate(object existing)
        {
			// Throws InvalidCastException when existing is not an IRepositoryObject;
			// SetCreatedDate below casts the same way.
			return ((Domain.Model.Interfaces.IRepositoryObject)existing).CreatedDate;
		}

        public void SetCreatedDate(object item, DateTime createdDate)
        {
			((Domain.Model.Interfaces.IRepositoryObject)item).CreatedDate = createdDate;
		}

        public bool IsChild(Type rootType, Type type)
        {
			// Passing true also searches base classes, so an attribute declared on a base type
			// counts too.
			var result = type.GetCustomAttributes(typeof(RootObjectTypeAttribute), true).FirstOrDefault() as RootObjectTypeAttribute;
			// A type is a child only when its attribute names exactly this rootType; a type
			// without the attribute is never a child.
			return result != null && result.RootObjectInterfaceType == rootType;
		}

        public bool IsRef(Type rootType, Type type)
        {
	        // Any type that is not a child of this root, including one with no attribute, counts
	        // as a reference.
	        return !IsChild(rootType, type);
        }
    }
}
