/*
 * Builds the "about/api" routes. The default resource is a class generated as C# source at runtime
 * and compiled on the spot. It holds one GET method per root model type that the registry marks as
 * a repository object, and it is mapped at "about/api/default". Only after that mapping is
 * AboutAPIResource initialized and the IAboutAPIResource interface mapped at "about/api". Each
 * generated method just returns a new instance of its model type, built with the caller's
 * listEntries flag.
 */
using System.Collections.ObjectModel;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.AssemblyGeneration;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain;
using Repository.Domain.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.RulesEngine;

namespace Repository.Core.Resource.Common
{
    static internal class AboutAPIResourceFactory
    {
        /// <summary>
        /// Every generated method ID is made by calling CreateGuid on the model type's name, a
        /// colon and this constant, so each type feeds a different string into it.
        /// </summary>
        private const string ABOUT_API_DEFAULT_RESOURCE_GET_ID = "BA649F38-93F0-4A9A-82B6-ED030225EAD6";

        /// <summary>
        /// AboutAPIResource takes the server root path and parsed methods before "about/api" is mapped.
        /// ParsedMethods starts out empty.
        /// </summary>
        public static void SetupResources(RESTEngineConfiguration restEngineConfiguration)
        {
            var aboutAPIDefaultResourceType = BuildAboutAPIDefaultResource();

            restEngineConfiguration.Routes.Map(aboutAPIDefaultResourceType, "about/api/default");

            AboutAPIResource.Initialize(restEngineConfiguration);

            restEngineConfiguration.Routes.Map<IAboutAPIResource>("about/api");
        }

        private static Type BuildAboutAPIDefaultResource()
        {
            // For a type named Sheet this emits a RESTMethod attribute whose URI template is the
            // type's resource name plus "?listentries={listEntries}", followed by "public static
            // <FullName> GetSheet(bool listEntries = true)". The Aggregate puts a newline before
            // each method, and with no matching types the class body is left empty.
            var getDefaultMethodParams = ModelRegistry.RootModelClasses.Where(ModelRegistry.IsRepositoryObjectType).Select(x =>
                "[Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.Get, URITemplate = \"" + ModelRegistry.LookupResourceName(x, true, false) +
                "?listentries={listEntries}\", ID = \"" + (x.Name + ":" + ABOUT_API_DEFAULT_RESOURCE_GET_ID).CreateGuid() + "\")]"
                + Environment.NewLine
                + "public static " + x.FullName + " Get" + x.Name + "(bool listEntries = true) { return new " + x.FullName + "(listEntries); }"
            ).Aggregate(string.Empty, (x, y) => x + Environment.NewLine + y);

            getDefaultMethodParams = "public static class AboutAPIDefaultResource {" + getDefaultMethodParams + Environment.NewLine + "}";

            // The source refers to the attribute, the HTTP method enum and the model types, so
            // their assemblies are passed as references. The class is looked up by its bare name
            // because the generated source declares no namespace.
            return Compiler
                .GenerateAssembly(new[]
                {
                    Compiler.SystemAssembly,
                    typeof (RuleEngine).Assembly,
                    typeof (HTTPMethod).Assembly,
                    typeof (Domain.Model.AbstractRepositoryObject).Assembly
                }, new[] {getDefaultMethodParams})
                .GetType("AboutAPIDefaultResource");
        }
    }
}
