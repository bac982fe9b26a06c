/*
 * Carries one generated resource: its class name, the template-produced source text that
 * GenerateAssemblies compiles, and the model interface type it was built for.
 */
using System;

namespace Repository.Core.Resource.Common
{
    public class ResourceFileDefinition
    {
        public ResourceFileDefinition(string className, string sourceCode, Type modelInterfaceType)
        {
            ClassName = className;
            SourceCode = sourceCode;
            ModelInterfaceType = modelInterfaceType;
        }

        public string SourceCode { get; private set; }
        public Type ModelInterfaceType { get; set; }
        public string ClassName { get; private set; }
    }
}
