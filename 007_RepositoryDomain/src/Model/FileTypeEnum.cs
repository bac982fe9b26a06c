/*
 * File categories; Unknown is 0, and AppInternalResource shares value 6 with AppInternal.
 */
namespace Repository.Domain.Model
{
    public enum FileTypeEnum
    {
        Unknown,
        Log,
        StaticContent,
        AppObject,
        AppDataSegment,
        App,
        AppInternal,
        AppInternalResource = AppInternal
    }
}
