/*
 * Builds a static catalogue of the repository's model by reflecting over the executing assembly.
 * It records the concrete model classes, the interfaces they implement, relations, resource names,
 * serialized property names, display-name properties and base-object groupings. The static
 * constructor runs Initialize, which fills each table in a fixed order because later steps read
 * what earlier ones produced. Setup checks throw ModelException, so a malformed model fails type
 * initialization rather than failing later at lookup time. After setup the public Lookup, Get and
 * Is methods only read these tables, apart from two per-type caches that are filled lazily and are
 * safe for concurrent callers.
 */
namespace Repository.Domain
{
    using Attributes;
    using Exceptions;
    using Model;
    using Model.Interfaces;
    using Garvovex.RulesEngine;
    using Garvovex.RulesEngine.Interfaces;
    using Garvovex.Sense.ExtendedFramework;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.Core.Objects;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public static class ModelRegistry
    {
        /// <summary>
        /// Fixed name of the property tried as a display name when no property carries
        /// ModelObjectNameAttribute.
        /// </summary>
        private const string PROPERTY_NAME = "Name";
        private const string CUSTOM_PROPERTY_IDENTIFICATION_CHAR = "@";


        /// <summary>
        /// Caches ChangeToBeNotified answers per type. It is created only here, not in Initialize,
        /// so answers computed before a later Initialize call are kept.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, bool> _changeToBeNotifiedDictionary;

        static ModelRegistry()
        {
            // The cache must exist before Initialize runs, since nothing else creates it.
            _changeToBeNotifiedDictionary = new ConcurrentDictionary<Type, bool>();
            Initialize();
        }

        /// <summary>
        /// Rebuilds every table from scratch, so calling it again replaces all previously
        /// registered data except the change-notification cache.
        /// </summary>
        public static void Initialize()
        {
            ModelInterfaceTranslation = new Dictionary<Type, ModelTypeContainer>();
            ModelRelations = new List<ModelRelation>();
            ResourceNames = new Dictionary<Type, string>();
            ResourceFullNames = new Dictionary<Type, string>();
            PropertyNames = new Dictionary<Type, IDictionary<string, string>>();
            SecurityAccessiblePropertyNames = new Dictionary<Type, HashSet<string>>();
            ModelObjectDisplayNameProperties = new Dictionary<Type, PropertyInfo>();
            BaseObjectRelations = new Dictionary<Type, List<Type>>();
            ModelAttributes = new ConcurrentDictionary<Type, IDictionary<Type, Attribute>>();

            // Must run first: RegisterPropertyNames needs CustomPropertiesPropertyName, and
            // RegisterModelObjectNameProperties needs NamePropertyName and IDPropertyName.
            RegisterSpecialModelObjectProperties();
            // Model classes must be known before virtual properties, relations, resource names,
            // property names, display names and base types are registered, since each of those
            // iterates ModelClasses.
            RegisterModelClasses();
            RegisterVirtualProperties();
            RegisterShadowModelClasses();
            // Interfaces are registered before RegisterResourceNames and RegisterPropertyNames
            // because both validate every entry in ModelInterfaces.
            RegisterModelInterfaces();
            RegisterRelations();
            RegisterResourceNames();
            RegisterPropertyNames();
            RegisterModelObjectNameProperties();
            RegisterBaseObjectTypes();
            // The wrapper is created last, so it only exists once every table has been filled.
            ModelRegistryWrapper = new ModelRegistryWrapper();
        }

        public static IModelRegistry ModelRegistryWrapper { get; private set; }

        /// <summary>
        /// Maps each registered model interface to the container recording the concrete class
        /// chosen for it.
        /// </summary>
        private static IDictionary<Type, ModelTypeContainer> ModelInterfaceTranslation { get; set; }

        private static List<ModelRelation> ModelRelations { get; set; }

        private static IDictionary<Type, string> ResourceNames { get; set; }

        private static IDictionary<Type, string> ResourceFullNames { get; set; }

        /// <summary>
        /// Per model class, maps a CLR property name to its serialized public name.
        /// </summary>
        private static IDictionary<Type, IDictionary<string, string>> PropertyNames { get; set; }

        /// <summary>
        /// Per model class, the property names exposed for security checks, including the
        /// synthesized "String" variants of array properties.
        /// </summary>
        private static IDictionary<Type, HashSet<string>> SecurityAccessiblePropertyNames { get; set; }

        private static IDictionary<Type, PropertyInfo> ModelObjectDisplayNameProperties { get; set; }

        /// <summary>
        /// Maps a base-object interface type to the root model classes whose
        /// BaseObjectTypeAttribute names it.
        /// </summary>
        private static IDictionary<Type, List<Type>> BaseObjectRelations { get; set; }

        /// <summary>
        /// Lazily filled per-type cache of custom attributes, keyed by the attribute's exact
        /// runtime type.
        /// </summary>
        private static ConcurrentDictionary<Type, IDictionary<Type, Attribute>> ModelAttributes { get; set; }

        /// <summary>
        /// Every assembly scan is restricted to types declared in the same namespace as
        /// AbstractSchemaPathObject.
        /// </summary>
        private static string ModelNamespace => typeof(AbstractSchemaPathObject).Namespace;
        

        private static PropertyInfo ModifiedDateProperty { get; set; }

        #region Interfaces

        public static IEnumerable<Type> ModelInterfaces => ModelInterfaceTranslation.Keys;

        /// <summary>
        /// Yields only containers flagged IsRoot; the flag is whatever value was passed when the
        /// container was created.
        /// </summary>
        public static IEnumerable<Type> RootModelInterfaces => ModelInterfaceTranslation.Values
            .Where(x => x.IsRoot)
            .Select(x => x.InterfaceType);

        /// <summary>
        /// Recomputed on every access, so each call returns a fresh list of model classes
        /// assignable to AbstractRepositoryRootObject.
        /// </summary>
        public static List<Type> RootModelClasses => ModelClasses
            .Where(x => TypeHasBase(x, typeof(AbstractRepositoryRootObject))).ToList();

        public static IEnumerable<Type> ModelClasses { get; private set; }

        /// <summary>
        /// Each entry pairs a model class with the name of one of its virtual properties.
        /// </summary>
        public static HashSet<Tuple<Type, string>> VirtualProperties { get; private set; }

        public static HashSet<Type> ShadowModelClasses { get; private set; }

        public static PropertyInfo IDProperty { get; private set; }

        public static PropertyInfo SchemaPathProperty { get; private set; }

        public static PropertyInfo CustomPropertiesProperty { get; private set; }

        public static PropertyInfo PrivilegesProperty { get; private set; }

        public static string IDPropertyName { get; private set; }

        public static string SchemaPathPropertyName { get; private set; }

        public static string CustomPropertiesPropertyName { get; private set; }

        public static string PrivilegesPropertyName { get; private set; }

        public static string ModifiedDatePropertyName { get; private set; }

        public static string NamePropertyName { get; private set; }

        public static string CustomPropertyIdentificationChar => CUSTOM_PROPERTY_IDENTIFICATION_CHAR;

        /// <summary>
        /// Asserts in debug builds and then throws in every build, so a failed setup condition
        /// always stops Initialize.
        /// </summary>
        private static void SetupVerify(bool condition, string message)
        {
            DebugUtil.Assert(condition, message);

            if (!condition)
            {
                throw new ModelException(message);
            }
        }

        /// <summary>
        /// Keeps concrete classes in the model namespace that implement IRepositoryObject,
        /// excluding any whose name starts with "Inner" (case-sensitive).
        /// </summary>
        private static void RegisterModelClasses()
        {
            ModelClasses =
                (from type in Assembly.GetExecutingAssembly().GetTypes()
                    where type.Namespace == ModelNamespace
                    where type.IsClass && !type.IsAbstract
                    where TypeInherits(type, typeof(IRepositoryObject))
                    where !type.Name.StartsWith("Inner", StringComparison.Ordinal)
                    select type).ToList();
        }

        private static void RegisterVirtualProperties()
        {
            // A property is virtual here when it is serialized (DataMember) but not mapped to
            // storage (NotMapped); only public properties are inspected.
            VirtualProperties = new HashSet<Tuple<Type, string>>(
                ModelClasses.SelectMany(
                    type => type.GetProperties()
                    .Where(p => p.IsDefined(typeof(NotMappedAttribute))
                        && p.IsDefined(typeof(DataMemberAttribute)))
                    .Select(prop => Tuple.Create(type, prop.Name))
                ));
        }

        private static void RegisterShadowModelClasses()
        {
            // Scans the whole assembly rather than ModelClasses, so a shadow class need not
            // implement IRepositoryObject to be listed.
            ShadowModelClasses =
                new HashSet<Type>(
                    from type in Assembly.GetExecutingAssembly().GetTypes()
                    where type.Namespace == ModelNamespace
                    where type.IsClass && !type.IsAbstract
                    where type.GetCustomAttribute<ShadowObjectAttribute>() != null
                    select type);
        }

        private static void RegisterModelInterfaces()
        {
            // Clears the table so that a repeated registration does not hit duplicate-key failures
            // on Add.
            ModelInterfaceTranslation.Clear();

            (from type in Assembly.GetExecutingAssembly().GetTypes()
             where type.Namespace == ModelNamespace
             where !TypeInherits(type, typeof(IRepositoryObject))
             where type.IsInterface
             select type).ToList()
                .ForEach(RegisterModelInterface);
        }

        /// <summary>
        /// The early returns let the method be called with any type. Only model-namespace
        /// interfaces deriving from IModelObject that are not marked BaseInterface and not yet
        /// registered get an entry.
        /// </summary>
        private static void RegisterModelInterface(Type interfaceType)
        {
            if (!interfaceType.IsInterface)
            {
                return;
            }

            if (ModelInterfaceTranslation.ContainsKey(interfaceType))
            {
                return;
            }

            if (interfaceType.Namespace != ModelNamespace)
            {
                return;
            }

            if (!TypeInherits(interfaceType, typeof(IModelObject)))
            {
                return;
            }

            if (HasAttribute<BaseInterfaceAttribute>(interfaceType))
            {
                return;
            }

            // Candidate classes are found by interface simple name through GetInterface, among
            // concrete classes of the model namespace.
            var implementingClasses = (from type in Assembly.GetExecutingAssembly().GetTypes()
                                       where type.Namespace == ModelNamespace
                                       where type.IsClass && !type.IsAbstract
                                       select new { Class = type, Interface = type.GetInterface(interfaceType.Name) })
                .Where(x => x.Interface != null)
                .Select(x => x.Class)
                .ToList();
            // An interface with no concrete implementer aborts setup.
            SetupVerify(implementingClasses.Count > 0, "Interface type " + interfaceType.FullName + " is not implemented by any class under the " + ModelNamespace + " namespace");

            // NOTE: For the granted hosting context access checker two Role-interfaces has 
            //       been implemented on the same class so if union of these interfaces are found 
            //       the other instance of the same class is checked for attributes to resolve 
            //       implementation for the interface 
            var implementingClassWithDefaultImplementer = (from type in implementingClasses
                                                           select new { ImplementingType = type, IsDefaultImplementer = type.GetCustomAttributes(typeof(DefaultImplementerAttribute), false).Length > 0 })
                                                          .Where(x => x.IsDefaultImplementer)
                                                          .ToList();

            // Several implementers are accepted only when exactly one is marked
            // DefaultImplementer. For example, two implementers with one marked pick the marked
            // one, while two implementers with zero or two marked throw.
            SetupVerify(implementingClasses.Count == 1 || implementingClassWithDefaultImplementer.Count == 1,
                        "Interface type " + interfaceType.FullName + " is implemented by multiple classes under the " + ModelNamespace + " namespace");

            // With a single implementer that class is used whether or not it is marked.
            var classType = implementingClasses.Count == 1 ? implementingClasses[0] : implementingClassWithDefaultImplementer[0].ImplementingType;
            ModelInterfaceTranslation.Add(interfaceType, new ModelTypeContainer(interfaceType, classType, null, null, false, false));
        }

        /// <summary>
        /// Membership test against the registered concrete classes, so interfaces and abstract
        /// types return false.
        /// </summary>
        public static bool IsModelType(Type type)
        {
            return ModelClasses.Contains(type);
        }

        public static bool IsShadowModelType(Type type)
        {
            return ShadowModelClasses.Contains(type);
        }
        #endregion


        #region Special model properties

        /// <summary>
        /// Resolves the PropertyInfo objects once and keeps their names, so the rest of the
        /// registry compares property names rather than reflecting again.
        /// </summary>
        private static void RegisterSpecialModelObjectProperties()
        {
            IDProperty = PropertyInfoCache.GetProperty<IResourceObject>(nameof(IResourceObject.ID));
            IDPropertyName = IDProperty.Name;
            SchemaPathProperty = PropertyInfoCache.GetProperty<ISchemaPathObject>(nameof(ISchemaPathObject.SchemaPath));
            SchemaPathPropertyName = SchemaPathProperty.Name;
            CustomPropertiesProperty = PropertyInfoCache.GetProperty<ICustomPropertiesObject>(nameof(ICustomPropertiesObject.CustomProperties));
            CustomPropertiesPropertyName = CustomPropertiesProperty.Name;
            PrivilegesProperty = PropertyInfoCache.GetProperty<AbstractRepositoryRootObject>(nameof(AbstractRepositoryRootObject.Privileges));
            PrivilegesPropertyName = PrivilegesProperty.Name;

            ModifiedDateProperty = PropertyInfoCache.ModifiedDateProperty<IPersistableObject>();
            ModifiedDatePropertyName = ModifiedDateProperty.Name;
            // The name property is a fixed string rather than a resolved PropertyInfo.
            NamePropertyName = PROPERTY_NAME;
        }

        #endregion


        #region Model relations

        /// <summary>
        /// Relation discovery is handed to RelationBuilder, and the result replaces the list
        /// created in Initialize.
        /// </summary>
        private static void RegisterRelations()
        {
            var rootObjectTypes = RootModelClasses;
            var modelTypes = ModelClasses;

            ModelRelations = new RelationBuilder().GetModelRelations(rootObjectTypes, modelTypes).ToList();
        }

        /// <summary>
        /// Each where clause keeps a relation only when the requested flags include the bucket that
        /// relation falls into, so passing both flags of a pair accepts both buckets.
        /// </summary>
        public static IEnumerable<ModelRelation> LookupRelations(Type modelType,
                                                                 ModelRelationDirection direction = ModelRelationDirection.Any,
                                                                 ModelRelationKind kind = ModelRelationKind.Any,
                                                                 ModelRelationPlurality plurality = ModelRelationPlurality.Any,
                                                                 ModelRelationOptionality optionality = ModelRelationOptionality.Any)
        {
            // A null modelType skips the direction filter and matches relations of every type. For
            // example, Forward with type X keeps relations whose Type is X, while Backward keeps
            // those whose RelatedToType is X.
            return
                from relation in ModelRelations
                where (modelType == null || ((direction.HasFlag(ModelRelationDirection.Forward) && relation.Type == modelType) || (direction.HasFlag(ModelRelationDirection.Backward) && relation.RelatedToType == modelType)))
                where (kind.HasFlag(ModelRelationKind.Children) && relation.IsChild) || (kind.HasFlag(ModelRelationKind.References) && !relation.IsChild)
                where (plurality.HasFlag(ModelRelationPlurality.Single) && relation.IsSingle) || (plurality.HasFlag(ModelRelationPlurality.Multi) && !relation.IsSingle)
                where (optionality.HasFlag(ModelRelationOptionality.Optional) && relation.IsOptional) || (optionality.HasFlag(ModelRelationOptionality.Mandatory) && !relation.IsOptional)
                select relation;
        }

        /// <summary>
        /// Returns relations that point at modelType through a single, mandatory, non-child
        /// reference, excluding those made through a property named "Owner". A null modelType
        /// yields nothing.
        /// </summary>
        public static IEnumerable<ModelRelation> LookupDependentRelations(Type modelType)
        {
            return
                from relation in ModelRelations
                where
                    modelType != null &&
                    relation.RelatedToType == modelType &&
                    relation.IsSingle &&
                    !relation.IsChild &&
                    !relation.IsOptional &&
                    relation.RelatedByPropertyName != "Owner"
                select relation;
        }

        /// <summary>
        /// Returns the mandatory child relations declared on modelType itself. A null modelType
        /// yields nothing.
        /// </summary>
        public static IEnumerable<ModelRelation> LookupChildRelations(Type modelType)
        {
            return
                from relation in ModelRelations
                where
                    modelType != null &&
                    relation.Type == modelType &&
                    relation.IsChild &&
                    !relation.IsOptional
                select relation;
        }

        #endregion


        #region Resource names

        /// <summary>
        /// Resource names must be declared on classes; an interface carrying ResourceAttribute,
        /// directly or inherited, fails setup.
        /// </summary>
        private static void RegisterResourceNames()
        {
            //Verify that no interface has the attribute to avoid mistakes
            foreach (var modelInterface in ModelInterfaces)
            {
                SetupVerify(
                    !modelInterface.GetCustomAttributes(typeof(ResourceAttribute), true).Any(),
                    "Model interface type " + modelInterface.FullName +
                    " contains " + typeof(ResourceAttribute).Name + ", which should only appear on class types");
            }

            foreach (var modelClass in ModelClasses)
            {
                // The attribute lookup includes inherited attributes, so a class may take its
                // ResourceAttribute from a base class.
                var attr = (ResourceAttribute)modelClass.GetCustomAttributes(typeof(ResourceAttribute), true).FirstOrDefault();
                // Every model class must carry the attribute with both a non-empty Name and a
                // non-empty FullName, otherwise setup throws.
                SetupVerify(
                    attr != null,
                    "Model interface type " + modelClass.FullName + " is missing " + typeof(ResourceAttribute).Name);
                SetupVerify(
                    !string.IsNullOrEmpty(attr.Name),
                    "Model interface type " + modelClass.FullName + " is missing " + typeof(ResourceAttribute).Name + ".Name");
                SetupVerify(
                    !string.IsNullOrEmpty(attr.FullName),
                    "Model interface type " + modelClass.FullName + " is missing " + typeof(ResourceAttribute).Name + ".FullName");

                string resourceName = !string.IsNullOrEmpty(attr.Name) ? attr.Name : modelClass.Name;
                ResourceNames.Add(modelClass, resourceName);

                string resourceFullName = !string.IsNullOrEmpty(attr.FullName) ? attr.FullName : modelClass.Name;
                ResourceFullNames.Add(modelClass, resourceFullName);
            }
        }

        /// <summary>
        /// Without useTypeNameFallback only schema-path types are accepted. With it, any type is
        /// allowed and an unregistered type answers with its own CLR name.
        /// </summary>
        public static string LookupResourceName(Type modelType, bool lowerCase = false, bool useTypeNameFallback = false)
        {
            if (modelType == null)
            {
                throw new ArgumentNullException(nameof(modelType));
            }

            if (!useTypeNameFallback && !IsSchemaPathObjectType(modelType))
            {
                throw new ModelException("The supplied type " + modelType.FullName + " is not a schema path model type");
            }

            // ObjectContext.GetObjectType maps an Entity Framework proxy type to its entity type,
            // so proxies find the entry registered for the real class.
            var objectType = ObjectContext.GetObjectType(modelType);
            var name = ResourceNames.ContainsKey(objectType) ? ResourceNames[objectType] : modelType.Name;
            // For example, a registered name "Folder" with lowerCase true returns "folder".
            return lowerCase ? name.ToLowerInvariant() : name;
        }

        public static string LookupResourceFullName<T>(bool lowerCase = false)
        {
            return LookupResourceFullName(typeof(T), lowerCase);
        }

        /// <summary>
        /// Declared as an extension method, so it can be called as
        /// someType.LookupResourceFullName().
        /// </summary>
        public static string LookupResourceFullName(this Type modelType, bool lowerCase = false)
        {
            if (modelType == null)
            {
                throw new ArgumentNullException(nameof(modelType));
            }
            if (!IsSchemaPathObjectType(modelType))
            {
                throw new ModelException("The supplied type " + modelType.FullName + " is not a schema path model type");
            }

            // Uses the indexer, so a schema-path type that is not a registered model class throws
            // KeyNotFoundException.
            var name = ResourceFullNames[ObjectContext.GetObjectType(modelType)];
            return lowerCase ? name.ToLowerInvariant() : name;
        }

        /// <summary>
        /// Any exception from the lookup, including the multiple-match and not-a-model-type cases,
        /// becomes false with a null out value.
        /// </summary>
        public static bool TryGetModelInterfaceType(string resourceFullName, ModelKind kind, out Type modelInterfaceType)
        {
            try
            {
                modelInterfaceType = GetModelInterfaceType(resourceFullName, kind);
                return true;
            } catch
            {
                modelInterfaceType = null;
                return false;
            }
        }
        
        /// <summary>
        /// kind is only used in the error message; the check is whether the resolved type is a
        /// registered model class, so an unknown name throws here.
        /// </summary>
        public static Type GetModelInterfaceType(string resourceFullName, ModelKind kind)
        {
            var type = GetModelInterfaceType(resourceFullName);

            if (!IsModelType(type))
            {
                throw new ModelException("Resource name '" + resourceFullName + "' is not a " + kind + " model type");
            }

            return type;
        }

        /// <summary>
        /// Searches registered full resource names using a current-culture, case-insensitive
        /// comparison and returns the matching model class.
        /// </summary>
        public static Type GetModelInterfaceType(string resourceFullName)
        {
            var types = ResourceFullNames
                .Where(x => x.Value.Equals(resourceFullName, StringComparison.CurrentCultureIgnoreCase))
                .Select(x => x.Key)
                .ToList();

            // Two classes sharing a full resource name make the name ambiguous, so it throws
            // instead of choosing one.
            if (types.Count > 1)
            {
                throw new ModelException("Resource name '" + resourceFullName + "' matches multiple model types");
            }

            // No match returns null rather than throwing.
            return types.FirstOrDefault();
        }

        /// <summary>
        /// True only when exactly one registered class has this full resource name; more than one
        /// throws from the lookup.
        /// </summary>
        public static bool IsModelType(string resourceFullName)
        {
            return GetModelInterfaceType(resourceFullName) != null;
        }

        #endregion


        #region Property names

        /// <summary>
        /// DataMember belongs on class properties; an interface property carrying it fails setup.
        /// </summary>
        private static void RegisterPropertyNames()
        {
            //Verify that no interface has the attribute to avoid mistakes
            foreach (var modelInterface in ModelInterfaces)
            {
                foreach (var property in modelInterface.GetProperties())
                {
                    SetupVerify(
                        !property.GetCustomAttributes(typeof(DataMemberAttribute), true).Any(),
                        "Property " + property.Name + " of model interface type " + modelInterface.FullName +
                        " contains " + typeof(DataMemberAttribute).Name +
                        ", which should only appear on properties of class types");
                }
            }

            foreach (var modelClass in ModelClasses)
            {
                var currentClass = modelClass;
                // Every model class gets both tables, even with no matching properties, so later
                // indexer lookups for a model class always find an entry.
                PropertyNames.Add(currentClass, new Dictionary<string, string>());
                SecurityAccessiblePropertyNames.Add(currentClass, new HashSet<string>());

                foreach (var property in modelClass.GetProperties())
                {
                    var attr = (DataMemberAttribute)property.GetCustomAttributes(typeof(DataMemberAttribute), true).FirstOrDefault();
                    if (attr != null)
                    {
                        // The key is the CLR property name and the value is the serialized
                        // (public) name. A DataMember without an explicit Name uses the property
                        // name as its public name.
                        PropertyNames[currentClass].Add(property.Name, attr.Name ?? property.Name);
                    }

                    //Additional properties exported as part of the datamodel
                    if (property.Name == CustomPropertiesPropertyName || property.GetCustomAttributes(typeof(SecurityAccessibleAttribute), true).FirstOrDefault() != null)
                    {
                        // Unmapped string or int arrays are exposed under a companion name with
                        // "String" appended. For example, an unmapped string[] Tags is listed as
                        // "TagsString", and the continue prevents "Tags" itself from being added.
                        var isNotMapped = property.GetCustomAttributes(typeof(NotMappedAttribute), true).Any();

                        if (
                            isNotMapped &&
                            (property.PropertyType == typeof(string[]) || property.PropertyType == typeof(int[])))
                        {
                            SecurityAccessiblePropertyNames[currentClass].Add(property.Name + "String");
                            continue;
                        }
                        SecurityAccessiblePropertyNames[currentClass].Add(property.Name);
                    }

                }
            }
        }

        /// <summary>
        /// Reverse lookup from a public name to a CLR name, comparing ordinally and ignoring case,
        /// and taking the first match in dictionary order.
        /// </summary>
        public static string LookupPropertyName(Type modelType, string propertyPublicName)
        {
            if (modelType == null)
            {
                throw new ArgumentNullException(nameof(modelType));
            }

            if (!IsModelType(modelType))
            {
                throw new ModelException("The supplied type " + modelType.FullName + " is not a model type");
            }

            var name = (from x in PropertyNames[modelType]
                        where string.Compare(x.Value, propertyPublicName, StringComparison.OrdinalIgnoreCase) == 0
                        select x.Key).FirstOrDefault();

            // If name is null means we have already resolved this,
            // therefore we will set the name that was passed in since
            // we know it's already the correct internal name.
            return name ?? propertyPublicName;
        }

        /// <summary>
        /// Falls back to returning propertyName unchanged when the class has no DataMember entry
        /// for it.
        /// </summary>
        public static string LookupPropertyPublicName(Type modelType, string propertyName)
        {
            return TryLookupPropertyPublicName(modelType, propertyName, out string publicName)
                ? publicName
                : propertyName;
        }

        /// <summary>
        /// Keys are CLR property names compared with the dictionary's default case-sensitive string
        /// comparison. Null modelType or a non-model type throws instead of returning false.
        /// </summary>
        public static bool TryLookupPropertyPublicName(Type modelType, string propertyName, out string propertyPublicName)
        {
            if (modelType == null)
            {
                throw new ArgumentNullException(nameof(modelType));
            }

            if (!IsModelType(modelType))
            {
                throw new ModelException("The supplied type " + modelType.FullName + " is not a model type");
            }

            return PropertyNames[modelType].TryGetValue(propertyName, out propertyPublicName);
        }

        /// <summary>
        /// Returns the registry's own set for registered types, so changes made by a caller affect
        /// later lookups. Unknown types get a new empty set.
        /// </summary>
        public static HashSet<string> GetSecurityAccessiblePropertyNames(Type type)
        {
            return SecurityAccessiblePropertyNames.TryGetValue(type, out var securityAccessiblePropertyNames)
                ? securityAccessiblePropertyNames
                : new HashSet<string>();
        }

        #endregion


        #region Object name attribute

        /// <summary>
        /// Chooses, in order, the first property marked ModelObjectNameAttribute, then a property
        /// named "Name", then the ID property. The result may still be null if none of these is
        /// found.
        /// </summary>
        private static void RegisterModelObjectNameProperties()
        {
            foreach (var modelClass in ModelClasses)
            {
                var property = modelClass.GetProperties()
                                   .Where(x => x.GetCustomAttributes(typeof(ModelObjectNameAttribute), true).Any())
                                   .ToList()
                                   .FirstOrDefault()
                               ?? PropertyInfoCache.GetProperty(modelClass, NamePropertyName)
                               ?? PropertyInfoCache.GetProperty(modelClass, IDPropertyName);
                ModelObjectDisplayNameProperties.Add(modelClass, property);
            }
        }

        /// <summary>
        /// Returns null when the type has no display-name property or the property value is null;
        /// otherwise it returns the value's ToString().
        /// </summary>
        public static string LookupModelObjectName(Type modelType, object item)
        {
            return LookupModelObjectNameProperty(modelType)?.GetValue(item, null)?.ToString();
        }

        public static PropertyInfo LookupModelObjectNameProperty(Type modelType)
        {
            if (modelType == null)
            {
                throw new ArgumentNullException(nameof(modelType));
            }

            if (!IsModelType(modelType))
            {
                throw new ModelException("The supplied type " + modelType.FullName + " is not a model type");
            }

            // Returns null when no display property was stored for the class.
            if (!ModelObjectDisplayNameProperties.TryGetValue(modelType, out var modelObjectDisplayNameProperty))
            {
                return null;
            }
            return modelObjectDisplayNameProperty;
        }

        #endregion

        #region Base types
        /// <summary>
        /// Root interfaces must not carry BaseObjectTypeAttribute; the attribute is only read from
        /// root model classes.
        /// </summary>
        private static void RegisterBaseObjectTypes()
        {
            //Added all root model interface types to the dictionary that BaseObjectRelation is dependent on
            //For attributes validation make sure these are not mapped to anything.
            foreach (var baseObject in RootModelInterfaces)
            {
                SetupVerify(
                    !HasAttribute<BaseObjectTypeAttribute>(baseObject),
                    "Root model interface " + baseObject.FullName +
                    " contains " + typeof(BaseObjectTypeAttribute).Name +
                    ", which should only exist for select class types");
            }

            //Map all class that implement BaseObjectType
            foreach (var modelClass in RootModelClasses)
            {
                //check for interface (not implemented at this stage yet)
                if (modelClass.IsInterface)
                {
                    continue;
                }

                //Skip periferal objects that should not be in the model
                if (modelClass.Namespace != ModelNamespace)
                {
                    continue;
                }

                //Add to mapping dictionary for BaseObjectType to objects
                var attr = GetAttribute<BaseObjectTypeAttribute>(modelClass);
                // Classes without the attribute are simply left out of every group.
                if (attr != null)
                {
                    // Groups classes by the interface named in their attribute. For example,
                    // classes A and B both naming IX end up as BaseObjectRelations[IX] = [A, B],
                    // in ModelClasses order.
                    if (!BaseObjectRelations.ContainsKey(attr.BaseObjectInterfaceType))
                    {
                        BaseObjectRelations.Add(attr.BaseObjectInterfaceType, new List<System.Type> { modelClass });
                    }
                    else
                    {
                        BaseObjectRelations[attr.BaseObjectInterfaceType].Add(modelClass);
                    }
                }
            }
        }

        public static IEnumerable<Type> BaseObjectTypes
        {
            get { return BaseObjectRelations.Keys; }
        }

        /// <summary>
        /// Returns the stored list itself, so changes made by a caller alter the registry. An
        /// unregistered base type throws ModelException rather than returning an empty list.
        /// </summary>
        public static List<Type> LookUpBaseObjectRelations(Type baseObjectType)
        {
            if (baseObjectType == null)
            {
                throw new ArgumentNullException(nameof(baseObjectType));
            }

            if (!BaseObjectRelations.ContainsKey(baseObjectType))
            {
                throw new ModelException(baseObjectType.Name + " does not exist as Base object type");
            }

            return BaseObjectRelations[baseObjectType];
        }

        #endregion


        #region Misc

        public static bool IsRepositoryObjectType(Type type)
        {
            return TypeInherits(type, typeof(IRepositoryObject));
        }

        public static bool IsRepositoryRootObjectType(Type type)
        {
            return TypeHasBase(type, typeof(AbstractRepositoryRootObject));
        }

        public static bool IsSchemaPathObjectType(Type type)
        {
            return TypeInherits(type, typeof(ISchemaPathObject));
        }

        public static bool IsModelObjectType(Type type)
        {
            return TypeInherits(type, typeof(IModelObject));
        }

        /// <summary>
        /// Tests by interface simple name through GetInterface, so an implemented interface of that
        /// name from any namespace satisfies it.
        /// </summary>
        private static bool TypeInherits(Type type, Type inheritedType)
        {
            return type.GetInterface(inheritedType.Name) != null;
        }

        private static bool TypeHasBase(Type type, Type baseType)
        {
            // IsAssignableFrom also returns true when type equals baseType.
            return baseType.IsAssignableFrom(type);
        }

        public static bool HasAttribute<T>(Type modelType) where T : Attribute
        {
            return GetAttribute<T>(modelType) != null;
        }

        /// <summary>
        /// On first use per type it caches all attributes, including inherited ones, grouped by
        /// exact runtime type and keeping the first of each. Lookup is by typeof(T) exactly, so an
        /// attribute derived from T is not returned.
        /// </summary>
        public static T GetAttribute<T>(Type modelType) where T : Attribute
        {
            if (!ModelAttributes.GetOrAdd(modelType, type =>
                type.GetCustomAttributes(true)
                    .GroupBy(attr => attr.GetType())
                    .ToDictionary(x => x.Key, x => (Attribute)x.First())
            ).TryGetValue(typeof(T), out var attribute))
            {
                return null;
            }

            return (T)attribute;
        }

        /// <summary>
        /// A type needs change notification when it is a repository root type or has at least one
        /// forward mandatory relation. The answer is computed once per type and then served from
        /// the cache.
        /// </summary>
        public static bool ChangeToBeNotified(Type type)
        {
            return _changeToBeNotifiedDictionary.GetOrAdd(type, t =>
                IsRepositoryRootObjectType(t) ||
                LookupRelations(t, ModelRelationDirection.Forward, ModelRelationKind.Any,
                    ModelRelationPlurality.Any,
                    ModelRelationOptionality.Mandatory).Any());
        }

        #endregion

        #region Helper classes

        /// <summary>
        /// Pairs a model interface with its chosen concrete class. The root and condensed fields
        /// are whatever the caller passes to the constructor.
        /// </summary>
        private class ModelTypeContainer
        {
            public ModelTypeContainer(Type interfaceType, Type classType, Type rootInterfaceType, Type condensedInterfaceType, bool isRoot, bool isCondensed)
            {
                InterfaceType = interfaceType;
                ClassType = classType;
                RootInterfaceType = rootInterfaceType;
                CondensedInterfaceType = condensedInterfaceType;
                IsRoot = isRoot;
                IsCondensed = isCondensed;
            }

            public Type InterfaceType { get; }

            public Type ClassType { get; }

            public Type RootInterfaceType { get; }

            public Type CondensedInterfaceType { get; }

            public bool IsRoot { get; }

            public bool IsCondensed { get; }
        }

        #endregion
    }
}
