/*
 * Gives each model object a dotted schema path, taken from the ResourceAttribute FullName of its
 * type, and uses that path as the object's identity for equality and hashing. Instance methods
 * extend the path with a property's public name from ModelRegistry, and the static overloads do
 * the same from a Type alone. Copy is a virtual hook that subclasses override to transfer data.
 */
namespace Repository.Domain.Model
{
    using System;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Globalization;
    using System.Linq.Expressions;
    using System.Runtime.Serialization;
    
    using Garvovex.RulesEngine.Interfaces;
    using Garvovex.Sense.Common.Serialization;
    using Garvovex.Sense.ExtendedFramework.Attributes;
    using Garvovex.Sense.ExtendedFramework.Reflection;
    
    using global::Repository.Domain.Attributes;
    using global::Repository.Domain.Model.Interfaces;


    [DataContract]
    public class AbstractSchemaPathObject: ISchemaPathObject
    {
        [DataMember(Name = "schemaPath")]
        [NotMapped]
        public string SchemaPath
        {
            // The path is computed on first read and cached. The setter discards any assigned
            // value, so a deserialized schemaPath never replaces the one derived from the type.
            get { return _schemaPath ?? (_schemaPath = GetSchemaPath(GetEntityType())); }
            set { }
        }

        private string _schemaPath;

        public string GetSchemaPath(Expression<Func<object>> propertyNameExpression)
        {
            var propertyName = ReflectionSupport.GetMemberName(propertyNameExpression);

            return GetSchemaPath(GetEntityType(), SchemaPath, propertyName);
        }
        
        public string GetSchemaPath(string propertyName)
        {
            return GetSchemaPath(GetEntityType(), SchemaPath, propertyName);
        }

        [NonSerialized]
        protected SerializationContextFlags _serializationContext;

        [NotMapped]
        public virtual SerializationContextFlags SerializationContext
        {
            get { return _serializationContext; }
            set { _serializationContext = value; }
        }

        /// <summary>
        /// Two objects are equal when their schema paths match, so any two instances of the same
        /// resource type compare equal here whatever their other values.
        /// </summary>
        public override bool Equals(Object obj)
        {
            var other = obj as AbstractSchemaPathObject;
            if (other != null)
            {
                if (SchemaPath != null)
                {
                    return (SchemaPath.Equals(other.SchemaPath));
                }
                else
                {
                    return other.SchemaPath == null;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            return (SchemaPath != null ? SchemaPath.GetHashCode() : 0) * 397;
        }

        public virtual void Copy(object fromObj, object toObj)
        {
        }

        #region static methods

        public static string GetSchemaPath(Type modelType)
        {
            return ModelRegistry.GetAttribute<ResourceAttribute>(modelType).FullName;
        }

        public static string GetSchemaPath(Type modelType, string schemaPath, string propertyName)
        {
            // Example: path AccessTypeOverview.AnalyzerTimeAccessDetails and a property whose
            // public name is N give AccessTypeOverview.AnalyzerTimeAccessDetails.N.
            // InvariantCulture keeps the result independent of the thread culture.
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", schemaPath,
                ModelRegistry.LookupPropertyPublicName(modelType, propertyName));
        }

        public static string GetSchemaPath(Type modelType, string propertyName)
        {
            return GetSchemaPath(modelType, GetSchemaPath(modelType), propertyName);
        }

        #endregion

        private Type GetEntityType()
        {
            // Entity Framework proxy types resolve to their entity type here, so a proxy gets the
            // same schema path as the plain class.
            return System.Data.Entity.Core.Objects.ObjectContext.GetObjectType(GetType());
        }
    }
}
