// Stand-in for System.DirectoryServices.Protocols (AuthType, SearchScope): the values 003 uses.
namespace System.DirectoryServices.Protocols
{
    public enum AuthType
    {
        Anonymous = 0,
        Basic = 1
    }

    public enum SearchScope
    {
        Base = 0,
        OneLevel = 1,
        Subtree = 2
    }
}
