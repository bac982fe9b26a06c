/*
 * Directions 0 to 2; LogToRepository aliases RimToCentral (1).
 */
namespace Repository.Domain.Model
{
    public enum SyncDirectionEnum
    {
        CentralToRim,
        RimToCentral,
        BiDirectional,
        LogToRepository = RimToCentral
    }
}
