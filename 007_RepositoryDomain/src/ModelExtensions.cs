/*
 * Extension helpers for persistable model objects: a copy made through the object's own ICopyable
 * implementation, a JSON round trip that turns one persistable type into another, and a test for
 * whether an object implements IKeyedObject of its own type.
 */
using Garvovex.Sense.Common.Serialization;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain
{
    public static class ModelExtensions
    {
        public static T GetCopy<T>(this T entity) 
            where T : class, IPersistableObject, ICopyable<T>
        {
            // The constraint already requires ICopyable<T>, so this cast cannot fail; a null
            // entity stays null and is returned below.
            var copyable = (ICopyable<T>)entity;

            if (copyable == null)
            {
                return null;
            }

            return copyable.GetScalarCopy(true, true);
        }
        
        public static T GetCopyFromTemplate<TTemplate, T>(this TTemplate entity) 
            where TTemplate : class, IPersistableObject
            where T : class, IPersistableObject
        {
            if (entity == null)
            {
                return null;
            }

            // Assumption is that creating a copy of an object via JSON serializing / deserializing will not copy navigation
            // properties nor custom properties.
            var json = ContentTypeSerializers.JSON.Serialize<TTemplate>(entity);

            return ContentTypeSerializers.JSON.Deserialize<T>(json);
        }

        public static bool IsKeyedObject<T>(this T entity)
            where T : class, IPersistableObject
        {
            return entity is IKeyedObject<T>;
        }
    }
}
