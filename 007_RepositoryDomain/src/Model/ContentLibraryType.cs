/*
 * Library kinds 0 to 3; Static aliases ContentLibrary (0), while Dynamic and StaticContent both
 * alias AppContent (1).
 */
namespace Repository.Domain.Model
{
    public enum ContentLibraryType
    {
        ContentLibrary,
        AppContent,
        SharedContent,
        Extension,
        Static = ContentLibrary,
        Dynamic = AppContent,
        StaticContent = AppContent
    }
}
