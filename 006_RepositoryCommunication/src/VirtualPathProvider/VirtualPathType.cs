/*
 * Distinguishes whether a virtual path lookup targets files, directories, or both.
 */
namespace Repository.Communication.VirtualPathProvider
{
    internal enum VirtualPathType
    {
        Files,
        Directories,
        All
    }
}
