/*
 * Lists the files on disk behind one static content reference, translating its data location to a
 * disk path first. A Directory reference yields every file below that path, searched recursively.
 * File and ClientRoute references yield one FileInfo for the path, with no existence check, and
 * any other type yields nothing.
 */
namespace Repository.Communication.StaticContent
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Core.StaticContent.Common;
    using Domain.Model;

    public class StaticContentFileEnumerator :  IStaticContentFileEnumerator
    {
        private readonly IFileDataLocationTranslator _translator;
        private readonly IStaticContentReferenceBase _reference;

        public StaticContentFileEnumerator(IFileDataLocationTranslator translator, IStaticContentReferenceBase reference)
        {
            _translator = translator;
            _reference = reference;
        }

        public IEnumerable<FileInfo> EnumerateFiles()
        {
            switch (_reference.StaticContentDataType)
            {
                case StaticContentDataTypeEnum.Directory:
                    // Craft a list of all files below the given path
                    return Directory.EnumerateFiles(_translator.GetDataLocationOnDisk(_reference.DataLocation), "*", SearchOption.AllDirectories)
                        .Select(f => new FileInfo(f));
                case StaticContentDataTypeEnum.File:
                case StaticContentDataTypeEnum.ClientRoute:
                    return new [] { new FileInfo(_translator.GetDataLocationOnDisk(_reference.DataLocation))};
                default:
                    return Enumerable.Empty<FileInfo>();
            }
        }
    }
}
