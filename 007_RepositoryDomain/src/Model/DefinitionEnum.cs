/*
 * Eleven definition names numbered implicitly 0 to 10 in declared order, so inserting a member
 * shifts every later value.
 */
namespace Repository.Domain.Model
{
    public enum DefinitionEnum
    {
        SchedulerMaster,
        LicenceMaintenance,
        UserSync,
        NodeRegistration,
        AppManagement,
        CleanDatabase,
        Central,
        Repository,
        AddDefaultApplications,
        DirectoryService,
        ScheduledCleaning
    }
}
