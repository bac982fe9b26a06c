/*
 * Flattens static content references for extension seeding. Each directory reference is expanded
 * into one file reference per contained file, and other references are passed through as scalar
 * copies.
 */
using System.Collections.Generic;
using Repository.Domain.Model;

namespace Repository.Core.Seeding.Support
{
    public class ExtensionSeedingSupport : IExtensionSeedingSupport
    {
        public List<StaticContentReference> ExtensionStaticContentRefsDirToFile(IEnumerable<StaticContentReference> referencesToConvert)
        {
            var returnRefs = new List<StaticContentReference>();
            foreach (var reference in referencesToConvert)
            {
                // A directory reference with no files adds nothing to the result.
                if (reference.StaticContentDataType == StaticContentDataTypeEnum.Directory)
                {
                    foreach (var file in reference.Files)
                    {
                        var convertedRef = reference.GetScalarCopy(false, false);
                        convertedRef.StaticContentDataType = StaticContentDataTypeEnum.File;
                        // The logical path is lowercased and uses forward slashes, so a location
                        // of Ext\Img\A.png becomes ext/img/a.png, while the data location keeps
                        // the original text after the root placeholder.
                        convertedRef.LogicalPath = file.Location.ToLowerInvariant().Replace('\\', '/');
                        convertedRef.DataLocation = "%StaticContentRoot%" + file.Location;
                        returnRefs.Add(convertedRef);
                    }
                }
                else
                {
                    var convertedRef = reference.GetScalarCopy(false, false);
                    returnRefs.Add(convertedRef);
                }
            }
            return returnRefs;
        }
    }
}
