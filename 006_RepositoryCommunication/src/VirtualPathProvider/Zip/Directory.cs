/*
 * Exposes a directory inside the zip archive to the hosting virtual path system. Each access to
 * Children, Directories or Files builds a new PathCollection over this directory's path and the
 * shared archive, differing only in the VirtualPathType filter.
 */
using System.Collections;
using System.Web.Hosting;
using Ionic.Zip;

namespace Repository.Communication.VirtualPathProvider.Zip
{
    internal class Directory : VirtualDirectory
    {
        private readonly ZipFile _file;

        public Directory(string virtualPath, ZipFile file) : base(virtualPath)
        {
            _file = file;
        }

        public override IEnumerable Children => new PathCollection(VirtualPath, VirtualPathType.All, _file);

        public override IEnumerable Directories => new PathCollection(VirtualPath, VirtualPathType.Directories, _file);

        public override IEnumerable Files => new PathCollection(VirtualPath, VirtualPathType.Files, _file);
    }
}
