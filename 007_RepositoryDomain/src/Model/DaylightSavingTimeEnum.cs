/*
 * Daylight saving choices with explicit values 0 to 2; ObserveDaylightSavingTime is the default 0.
 */
namespace Repository.Domain.Model
{
    public enum DaylightSavingTimeEnum
    {
        ObserveDaylightSavingTime = 0,
        PermanentStandardTime = 1,
        PermanentDaylightSavingTime = 2
    }
}
