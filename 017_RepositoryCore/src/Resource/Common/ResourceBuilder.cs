/*
 * Builds REST resources at startup by generating C# source from templates, compiling it into one
 * assembly, registering it in the container and mapping its interfaces as routes. SetupResources
 * fixes the order: optional about-API endpoints, then resources per repository model type, then
 * base-object resources, then one compile. Each template call receives a dictionary of operation
 * flags and a list of placeholder replacements. Those replacements are the static standard IDs,
 * the same placeholders with per-type IDs derived from the type name, and one extra placeholder.
 * Concrete compiled types become container registrations and compiled interfaces become routes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Autofac;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.AssemblyGeneration;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Garvovex.RulesEngine;
using Repository.Domain;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Resource.Common
{
    /// <summary>
    /// Used to resource a rest resource type class
    /// </summary>
    public class ResourceBuilder : IResourceBuilder
    {
        #region Generic-Generate Standard IDs

        // The below Guids are the templated Guids for the RESOURCES generated during startup

        #region Generic

        public const string GENERIC_RESOURCE_GET_ID = "070D83CA-5D2C-4304-A850-49635C6BCFAC";
        /// <summary>
        /// Fixed IDs shared by every generated plain resource; the per-type IDs are derived from
        /// them.
        /// </summary>
        public const string GENERIC_RESOURCE_GETALLASCONDENSED_ID = "97C064F1-B8F7-4CE8-87A1-47A5C88BB698";
        public const string GENERIC_RESOURCE_GETALL_ID = "408ABA5F-DF71-41A4-ABFF-66ADA1A87F75";
        public const string GENERIC_RESOURCE_GETCOUNT_ID = "6D0B6344-BC51-401E-9CED-A0EB330F62EA";
        public const string GENERIC_RESOURCE_ADD_ID = "4CCBF805-EAC9-432F-A72D-5F79EB8B4881";
        public const string GENERIC_RESOURCE_ADDMANY_ID = "8555AD4D-ACC7-4C6A-A490-F67C7EB18356";
        public const string GENERIC_RESOURCE_PREVIEWCREATEPRIVILEGE_ID = "A1222D4E-265E-4090-83E3-33CFA589BBF2";
        public const string GENERIC_RESOURCE_UPDATE_ID = "8115A359-DAF7-4455-AE72-1EFB1121A09F";
        public const string GENERIC_RESOURCE_DELETE_ID = "3A519B7D-A831-41D6-BCFC-6C489076FC06";

        /// <summary>
        /// Maps each plain-resource template placeholder to its fixed standard ID. The generators
        /// also derive a per-type key from each entry by replacing 'StandardID]' with 'ID]', so
        /// '[GetStandardID]' yields '[GetID]'.
        /// </summary>
        private static readonly IDictionary<String, String> _genericResourceIDs = new Dictionary<string, string>
        {
            {"[GetStandardID]", GENERIC_RESOURCE_GET_ID},
            {"[GetAllAsCondensedStandardID]", GENERIC_RESOURCE_GETALLASCONDENSED_ID},
            {"[GetAllStandardID]", GENERIC_RESOURCE_GETALL_ID},
            {"[GetCountStandardID]", GENERIC_RESOURCE_GETCOUNT_ID},
            {"[AddStandardID]", GENERIC_RESOURCE_ADD_ID},
            {"[AddManyStandardID]", GENERIC_RESOURCE_ADDMANY_ID},
            {"[PreviewCreatePrivilegeStandardID]", GENERIC_RESOURCE_PREVIEWCREATEPRIVILEGE_ID},
            {"[UpdateStandardID]", GENERIC_RESOURCE_UPDATE_ID},
            {"[DeleteStandardID]", GENERIC_RESOURCE_DELETE_ID}
        };

        #endregion

        #region GenericExtended

        /// <summary>
        /// Fixed IDs for the extended, selection-based resources; they seed per-type IDs the same
        /// way as the generic set.
        /// </summary>
        public const string GENERIC_EXTENDED_RESOURCE_GETALLASCONDENSEDBYSELECTION_ID = "E543B1F8-5908-49B2-91AB-9515C121549F";
        public const string GENERIC_EXTENDED_RESOURCE_GETALLBYSELECTION_ID = "9CD2A266-3ABB-45EA-B59A-F6591B5E26D2";
        public const string GENERIC_EXTENDED_RESOURCE_GETCOUNTBYSELECTION_ID = "C7AC33D9-0DAD-44C9-9093-76B97AF172E2";
        public const string GENERIC_EXTENDED_RESOURCE_GETSYNTHETICBYSELECTION_ID = "52E173A5-F942-40F9-9399-A04ABDB304FA";
        public const string GENERIC_EXTENDED_RESOURCE_CREATETABLE_ID = "FD501690-2929-4215-8FC7-3700E74C48A9";
        public const string GENERIC_EXTENDED_RESOURCE_CREATETABLEBYSELECTION_ID = "A9B81527-6D16-429D-A3B8-D9457F1AA206";
        public const string GENERIC_EXTENDED_RESOURCE_CREATESELECTIONBYTYPE_ID = "F72CF6DA-5942-4446-A414-5343D942E8A7";
        public const string GENERIC_EXTENDED_RESOURCE_UPDATESELECTIONBYSYNTHETIC_ID = "BB2097A6-2FEC-44D8-BA5A-B3C5E935D26D";
        public const string GENERIC_EXTENDED_RESOURCE_DELETEBYSELECTION_ID = "85C4BF6F-D0A6-4D7B-96D7-A1543E2391F5";

        /// <summary>
        /// Placeholder set for the extended-resource template. Its keys are rewritten like the
        /// generic set, e.g. '[DeleteBySelectionStandardID]' gives '[DeleteBySelectionID]'.
        /// </summary>
        private static readonly IDictionary<String, String> _genericExtendedResourceIDs = new Dictionary<string, string>
        {
            {"[GetAllAsCondensedBySelectionStandardID]", GENERIC_EXTENDED_RESOURCE_GETALLASCONDENSEDBYSELECTION_ID},
            {"[GetAllBySelectionStandardID]", GENERIC_EXTENDED_RESOURCE_GETALLBYSELECTION_ID},
            {"[GetCountBySelectionStandardID]", GENERIC_EXTENDED_RESOURCE_GETCOUNTBYSELECTION_ID},
            {"[GetSyntheticBySelectionStandardID]", GENERIC_EXTENDED_RESOURCE_GETSYNTHETICBYSELECTION_ID},
            {"[CreateTableStandardID]", GENERIC_EXTENDED_RESOURCE_CREATETABLE_ID},
            {"[CreateTableBySelectionStandardID]", GENERIC_EXTENDED_RESOURCE_CREATETABLEBYSELECTION_ID},
            {"[CreateSelectionByTypeStandardID]", GENERIC_EXTENDED_RESOURCE_CREATESELECTIONBYTYPE_ID},
            {"[UpdateSelectionBySyntheticStandardID]", GENERIC_EXTENDED_RESOURCE_UPDATESELECTIONBYSYNTHETIC_ID},
            {"[DeleteBySelectionStandardID]", GENERIC_EXTENDED_RESOURCE_DELETEBYSELECTION_ID}
        };

        #endregion

        #region GenericBaseObject

        /// <summary>
        /// Fixed IDs for base-object resources, used only by GenerateBaseResources.
        /// </summary>
        public const string GENERIC_BASE_OBJECT_RESOURCE_GETALLASCONDENSED_ID = "461B664A-093E-482B-817E-773D14CFAD8D";
        public const string GENERIC_BASE_OBJECT_RESOURCE_GETALL_ID = "A8DD4DB5-8864-4FFA-A2F5-E5CA0B0D97BE";
        public const string GENERIC_BASE_OBJECT_RESOURCE_GETALLASCONDENSEDBYSELECTION_ID = "D6292D9D-BF2E-4B03-AE99-6887A1A55685";
        public const string GENERIC_BASE_OBJECT_RESOURCE_GETALLBYSELECTION_ID = "6EED115A-C264-4959-8C42-21FD2A0D74A8";
        public const string GENERIC_BASE_OBJECT_RESOURCE_CREATETABLE_ID = "035154E7-351A-48EE-999E-74ABEC4E010B";
        public const string GENERIC_BASE_OBJECT_RESOURCE_CREATETABLEBYSELECTION_ID = "DE922BD0-5E26-4A6B-89F4-867D79C350A9";

        /// <summary>
        /// Placeholder set for the base-object template, covering six operations. Several keys
        /// equal keys in the other two sets but carry different IDs, so which set applies depends
        /// only on the template being filled.
        /// </summary>
        private static readonly IDictionary<String, String> _genericBaseObjectResourceIDs = new Dictionary<string, string>
        {
            {"[GetAllAsCondensedStandardID]", GENERIC_BASE_OBJECT_RESOURCE_GETALLASCONDENSED_ID},
            {"[GetAllStandardID]", GENERIC_BASE_OBJECT_RESOURCE_GETALL_ID},
            {"[GetAllAsCondensedBySelectionStandardID]", GENERIC_BASE_OBJECT_RESOURCE_GETALLASCONDENSEDBYSELECTION_ID},
            {"[GetAllBySelectionStandardID]", GENERIC_BASE_OBJECT_RESOURCE_GETALLBYSELECTION_ID},
            {"[CreateTableStandardID]", GENERIC_BASE_OBJECT_RESOURCE_CREATETABLE_ID},
            {"[CreateTableBySelectionStandardID]", GENERIC_BASE_OBJECT_RESOURCE_CREATETABLEBYSELECTION_ID}
        };

        #endregion

        #endregion

        /// <summary>
        /// May be null. GenerateAssemblies then skips container registration but still returns the
        /// interface types for routing.
        /// </summary>
        private readonly IContainerUpdater _containerUpdater;
        /// <summary>
        /// Turns a template name plus flag and placeholder data into a ResourceFileDefinition
        /// holding source text.
        /// </summary>
        private readonly IResourceCodeGenerator _resourceCodeGenerator;

        public ResourceBuilder(IContainerUpdater containerUpdater, IResourceCodeGenerator resourceCodeGenerator)
        {
            _containerUpdater = containerUpdater;
            _resourceCodeGenerator = resourceCodeGenerator;
        }

        /// <summary>
        /// Must run before requests are served, because routes exist only after the generated
        /// assembly is compiled and mapped.
        /// </summary>
        public void SetupResources(RESTEngineConfiguration restEngineConfiguration, IEnumerable<Type> modelInterfaceTypes)
        {
            // About-API endpoints are added to the configuration directly and take no part in the
            // generated assembly.
            if (RESTEngine.GenerateAboutAPIEndpoints)
            {
                AboutAPIResourceFactory.SetupResources(restEngineConfiguration);
            }

            IEnumerable<ResourceFileDefinition> fileDefinitions = GenerateResources(_resourceCodeGenerator, modelInterfaceTypes);
            // Both lists are fully built, so Concat only chains them. Base-object sources follow
            // the model sources in the compile set.
            fileDefinitions = fileDefinitions.Concat(GenerateBaseResources(_resourceCodeGenerator, ModelRegistry.BaseObjectTypes));

            // Every definition compiles into a single assembly, so one compile yields all resource
            // types at once.
            IEnumerable<Type> resourceTypes = GenerateAssemblies(fileDefinitions);

            MapResourceRoutes(restEngineConfiguration.Routes, resourceTypes);
        }

        /// <summary>
        /// Produces zero, one or two definitions per input type. Types that ModelRegistry does not
        /// treat as repository objects are skipped. Selection gets only the plain resource, and
        /// every other repository type gets an extended resource followed by a plain resource.
        /// </summary>
        private static IEnumerable<ResourceFileDefinition> GenerateResources(IResourceCodeGenerator resourceCodeGenerator,
            IEnumerable<Type> modelInterfaceTypes)
        {
            var definitions = new List<ResourceFileDefinition>();
            foreach (var modelInterfaceType in modelInterfaceTypes)
            {
                // The plain resource receives the nine generic IDs, their per-type variants and
                // the TemplateEnabled flag, but not the selection resource name.
                if (ModelRegistry.IsRepositoryObjectType(modelInterfaceType))
                {
                    var modelClassType = modelInterfaceType;
                    // A type without a Resource attribute falls back to a default attribute. Each
                    // operation in Operations.All becomes a name-to-flag entry, true when the
                    // attribute's Operations has it set.
                    var resourceAttribute = modelClassType.GetCustomAttributes(typeof(ResourceAttribute), false).FirstOrDefault() as ResourceAttribute ?? new ResourceAttribute();

                    //Generate ExtendedResource
                    if (modelClassType != typeof(Selection))
                    {
                        // Placeholders passed are the nine standard extended IDs unchanged, the
                        // same nine under 'ID]' keys, and the selection resource name. The 'ID]'
                        // values come from CreateGuid on '<TypeName>:<standard ID>'. For a type
                        // Order, '[CreateTableID]' gets CreateGuid of 'Order:' followed by the
                        // CreateTable standard ID.
                        definitions.Add(resourceCodeGenerator.GenerateResourceCode(modelInterfaceType,
                            "Repository.Core.Resource.Common.Templates.ExtendedResourceCodeTemplate",
                            modelClassType.Name + "ExtendedResource",
                            Operations.All.AsList().ToDictionary(x => x.ToString(), x => resourceAttribute.Operations.IsSet(x)),
                            _genericExtendedResourceIDs.Concat(_genericExtendedResourceIDs.ToDictionary(x => x.Key.Replace("StandardID]", "ID]"), x => (modelClassType.Name + ":" + x.Value).CreateGuid().ToString())
                                .Concat(new Dictionary<string, string>
                                {
                                    // this is a dependency to the resource templates for BuildSelections suffix usage
                                    {SELECTION_RESOURCE_NAME, ModelRegistry.LookupResourceName(typeof(Selection), true)}
                                }))));
                    }

                    //Generate Resource
                    definitions.Add(resourceCodeGenerator.GenerateResourceCode(modelInterfaceType,
                        "Repository.Core.Resource.Common.Templates.ResourceCodeTemplate",
                        modelClassType.Name + "Resource",
                        Operations.All.AsList().ToDictionary(x => x.ToString(), x => resourceAttribute.Operations.IsSet(x)),
                        _genericResourceIDs.Concat(_genericResourceIDs.ToDictionary(x => x.Key.Replace("StandardID]", "ID]"), x => (modelClassType.Name + ":" + x.Value).CreateGuid().ToString())
                            .Concat(new Dictionary<string, string>
                            {
                                {TEMPLATE_ENABLED, (!ModelRegistry.HasAttribute<NotTemplatableAttribute>(modelInterfaceType)).ToString(CultureInfo.InvariantCulture).ToLowerInvariant()},
                            }))));
                }
            }
            return definitions;
        }

        /// <summary>
        /// Placeholder for the resource name of Selection, looked up through ModelRegistry. The
        /// extended and base-object templates both receive it.
        /// </summary>
        private const string SELECTION_RESOURCE_NAME = "[SelectionResourceName]";
        /// <summary>
        /// Filled with 'true' or 'false'. The negated NotTemplatable check is formatted with the
        /// invariant culture and lower-cased, so the text matches a C# boolean literal rather than
        /// 'True'.
        /// </summary>
        private const string TEMPLATE_ENABLED = "[TemplateEnabled]";

        /// <summary>
        /// Unlike GenerateResources, every base type gets a default ResourceAttribute, so its
        /// operation flags come only from that attribute's defaults. Selection is skipped entirely
        /// here.
        /// </summary>
        private static IEnumerable<ResourceFileDefinition> GenerateBaseResources(IResourceCodeGenerator resourceCodeGenerator,
            IEnumerable<Type> baseObjectRootInterfaceTypes)
        {
            var definitions = new List<ResourceFileDefinition>();
            foreach (var baseObjectRootInterfaceType in baseObjectRootInterfaceTypes)
            {
                // TrimStart removes every leading 'I', so IOrder gives Order. The result names the
                // class (OrderBaseObjectResource), is passed to the template as the resource name,
                // and seeds the per-type IDs.
                var baseObjectResourceName = baseObjectRootInterfaceType.Name.TrimStart(new[] {'I'});
                var resourceClassName = baseObjectResourceName + "BaseObjectResource";
                var resourceAttribute = new ResourceAttribute();

                if (baseObjectRootInterfaceType != typeof(Selection))
                {
                    // Per-type IDs come from the trimmed name rather than the type name, e.g.
                    // CreateGuid of 'Order:<standard ID>' for IOrder.
                    definitions.Add(resourceCodeGenerator.GenerateBaseObjectResourceCode(baseObjectRootInterfaceType,
                        "Repository.Core.Resource.Common.Templates.BaseObjectResourceCodeTemplate",
                        resourceClassName,
                        baseObjectResourceName,
                        Operations.All.AsList().ToDictionary(x => x.ToString(), x => resourceAttribute.Operations.IsSet(x)),
                        _genericBaseObjectResourceIDs.Concat(_genericBaseObjectResourceIDs.ToDictionary(x => x.Key.Replace("StandardID]", "ID]"), x => (baseObjectResourceName  + ":" + x.Value).CreateGuid().ToString())
                            .Concat(new Dictionary<string, string>
                            {
                                // this is a dependency to the resource templates for BuildSelections suffix usage
                                {SELECTION_RESOURCE_NAME, ModelRegistry.LookupResourceName(typeof(Selection), true)},
                            }))));
                }
            }
            return definitions;
        }

        /// <summary>
        /// Registers each non-interface type of the new assembly with the container and returns the
        /// interface types.
        /// </summary>
        private IEnumerable<Type> GenerateAssemblies(IEnumerable<ResourceFileDefinition> fileDefinitions)
        {
            // The generated sources are compiled against only these references: the system
            // libraries, this assembly, and the assemblies holding the REST attribute, logger,
            // model interfaces, container and rules engine.
            IEnumerable<Assembly> referencedAssemblies = new[]
            {
                Compiler.SystemAssembly,
                Compiler.SystemCoreAssembly,
                Assembly.GetExecutingAssembly(),
                Assembly.GetAssembly(typeof(RESTMethodAttribute)),
                Assembly.GetAssembly(typeof(QSLogManager)),
                Assembly.GetAssembly(typeof(IModelObject)),
                Assembly.GetAssembly(typeof(IContainer)),
                Assembly.GetAssembly(typeof (RuleEngine))
            };

            // All source texts are compiled together in the order the definitions were produced.
            Assembly resourceAssembly = Compiler.GenerateAssembly(referencedAssemblies, fileDefinitions.Select(fd => fd.SourceCode).ToArray());
            if (_containerUpdater != null)
            {
                // Each concrete type is registered as every interface it implements, so resolving
                // a generated resource interface yields its generated class.
                _containerUpdater.UpdateContainer(newBuilder =>
                {
                    foreach (Type type in resourceAssembly.GetTypes().Where(f => !f.IsInterface))
                    {
                        newBuilder.RegisterType(type).AsImplementedInterfaces();
                    }
                });
            }

            // Returns a lazy filter that is evaluated when MapResourceRoutes enumerates it.
            return resourceAssembly.GetTypes().Where(f => f.IsInterface);
        }

        /// <summary>
        /// Runs last, since it needs the compiled interface types. Each one is mapped once with an
        /// empty string as the second argument.
        /// </summary>
        private static void MapResourceRoutes(RouteContainer routeContainer, IEnumerable<Type> resourceTypes)
        {
            foreach (var resourceType in resourceTypes)
            {
                routeContainer.Map(resourceType, String.Empty);
            }
        }
    }
}
