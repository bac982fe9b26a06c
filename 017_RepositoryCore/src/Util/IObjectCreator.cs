/*
 * Declares helpers around a root object type. ItemID is settable, and a root object is fetched by
 * type and id with an optional item. It also checks a persisted item against an updated one for
 * conflicts, reads and writes an object's created date, and tells whether a type is a child or a
 * reference of the root type.
 */
using System;
using System.Linq;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Core.Security;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Util
{
    public interface IObjectCreator
    {
        Guid ItemID { get; set; }
        object GetRootObject(Type rootType, Guid id, object item = null);
        void CheckConflicts(Type rootType, object persistedItem, object updatedItem);
        DateTime GetCreatedDate(object existing);
        void SetCreatedDate(object item, DateTime createdDate);
        bool IsChild(Type rootType, Type type);
        bool IsRef(Type rootType, Type type);
    }
}
