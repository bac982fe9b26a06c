/*
 * Produces the source text for a resource class from a template embedded in this assembly. The
 * template is loaded and its fixed placeholders are filled in: class name, model interface name
 * and resource name. Then the caller's custom replacements are applied, and each
 * [<operation>Enabled] placeholder is set to "true" or "false". The text is returned together with
 * the class name and model type as a ResourceFileDefinition.
 */
using Repository.Domain;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Globalization;

namespace Repository.Core.Resource.Common
{
    public class ResourceCodeGenerator : IResourceCodeGenerator
    {
        public ResourceFileDefinition GenerateResourceCode(Type modelInterfaceType, string templateResourceName, string className,
            IDictionary<string, bool> operations,
            IEnumerable<KeyValuePair<string, string>> customReplacements)
        {
            // The resource path is the registry's full resource name with dots changed to slashes,
            // so "a.b" becomes "a/b".
            var resourceCode = LoadTemplate(templateResourceName)
                .Replace("[ResourceClassTypeName]", className)
                .Replace("[ModelInterfaceTypeName]", modelInterfaceType.Name)
                .Replace("[ResourceName]", ModelRegistry.LookupResourceFullName(modelInterfaceType, true).Replace('.', '/'));

            return GenerateResourceFileDefinition(resourceCode, modelInterfaceType, className, operations, customReplacements);
        }

        public ResourceFileDefinition GenerateBaseObjectResourceCode(Type baseObjectInterfaceType, string templateResourceName, string className, string resourceName,
            IDictionary<string, bool> operations,
            IEnumerable<KeyValuePair<string, string>> customReplacements)
        {
            // For base objects, the caller supplies the resource name, and it is lower-cased
            // instead of being looked up in the registry.
            var resourceCode = LoadTemplate(templateResourceName)
                .Replace("[ResourceClassTypeName]", className)
                .Replace("[ModelInterfaceTypeName]", baseObjectInterfaceType.Name)
                .Replace("[ResourceName]", resourceName.ToLowerInvariant());

            return GenerateResourceFileDefinition(resourceCode, baseObjectInterfaceType, className, operations, customReplacements);
        }

        private static ResourceFileDefinition GenerateResourceFileDefinition(string resourceCode, Type modelInterfaceType, string className,
            IDictionary<string, bool> operations,
            IEnumerable<KeyValuePair<string, string>> customReplacements)
        {
            if (customReplacements != null)
            {
                // Replacements are applied in order, so each one works on the text left by the one
                // before. They run before EnableEndpoints, so a replacement value may contain an
                // [XEnabled] placeholder that is filled in afterwards.
                resourceCode = customReplacements.Aggregate(resourceCode, (code, replacement) => code.Replace(replacement.Key, replacement.Value));
            }

            EnableEndpoints(ref resourceCode, operations);

            return new ResourceFileDefinition(className, resourceCode, modelInterfaceType);
        }

        private static void EnableEndpoints(ref string resourceCode, IDictionary<string, bool> operations)
        {
            var code = resourceCode;

            // A lambda cannot capture a ref parameter, so the code is changed through a local copy
            // and written back afterwards. For the key "Delete" set to true, "[DeleteEnabled]"
            // becomes "true", because the "True" from ToString is lower-cased.
            operations.Keys.ToList().ForEach(x => code = code.Replace("[" + x + "Enabled]",
                operations[x].ToString(CultureInfo.InvariantCulture).ToLowerInvariant()));

            resourceCode = code;
        }

        private static string LoadTemplate(string templateResourceName)
        {
            // The name must be the full manifest resource name inside the executing assembly. If
            // it is not found, the lookup returns null, which is turned into a
            // MissingManifestResourceException.
            var templateStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(templateResourceName);

            if (templateStream == null)
            {
                throw new MissingManifestResourceException(templateResourceName);
            }

            // Disposing the reader also disposes the template stream.
            using (TextReader textReader = new StreamReader(templateStream))
            {
                return textReader.ReadToEnd();
            }
        }
    }
}
