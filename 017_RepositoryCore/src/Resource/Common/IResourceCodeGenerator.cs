using System;
using System.Collections.Generic;

namespace Repository.Core.Resource.Common
{
    /// <summary>
    /// Provides an API to handle resource code generation.
    /// </summary>
    public interface IResourceCodeGenerator
    {
        /// <summary>
        /// Generates interface and base class code for resources of <paramref name="modelInterfaceType"/>
        /// </summary>
        /// <param name="modelInterfaceType">The type for which a resource should be created.</param>
        /// <param name="templateResourceName">The name of the base class template.</param>
        /// <param name="className">The name of the generated class.</param>
        /// <param name="operations">Which operations should be enabled in the base class.</param>
        /// <param name="customReplacements">Additional string replacements, will _not_ be automatically applied. Specify in <paramref name="templateResourceName"/>.</param>
        /// <returns>Representation of generated code for IGenericResource and ModelBase</returns>
        ResourceFileDefinition GenerateResourceCode(
            Type modelInterfaceType,
            string templateResourceName,
            string className,
            IDictionary<string, bool> operations,
            IEnumerable<KeyValuePair<string, string>> customReplacements = null);

        /// <summary>
        /// Generates interface and base class code for resources of base object <paramref name="baseObjectInterfaceType"/>
        /// </summary>
        /// <param name="baseObjectInterfaceType">The type for which a resource should be created.</param>
        /// <param name="templateResourceName">The name of the base class template.</param>
        /// <param name="className">The name of the generated class.</param>
        /// <param name="resourceName">The name of the resource.</param>
        /// <param name="operations">Which operations should be enabled in the base class.</param>
        /// <param name="customReplacements">Additional string replacements, will _not_ be automatically applied. Specify in <paramref name="templateResourceName"/>.</param>
        /// <returns>Representation of generated code for IGenericBaseObjectResource and BaseObjectModelBase</returns>
        ResourceFileDefinition GenerateBaseObjectResourceCode(
            Type baseObjectInterfaceType,
            string templateResourceName,
            string className,
            string resourceName,
            IDictionary<string, bool> operations,
            IEnumerable<KeyValuePair<string, string>> customReplacements);
    }
}
