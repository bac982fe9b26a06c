/*
 * Persistence modes with explicit values 0 to 3; LegacyPersistence is 0.
 */
namespace Repository.Domain.Model
{
    public enum PersistenceModeEnum
    {
        LegacyPersistence = 0,
        SingleQvf = 1,
        SplitQvf = 2,
        SHARED_PERSISTENCE = 3
    }
}
