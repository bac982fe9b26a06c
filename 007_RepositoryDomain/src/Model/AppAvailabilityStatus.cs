namespace Repository.Domain.Model
{
    /// <summary>
    /// An indicator for the current state of an App-object
    /// </summary>
    public enum AppAvailabilityStatus
    {
        //According to context, app and route state etc., the command can not be performed (Left other inconsistent objects)
        NotApplicable = 0,
        //Normal state.
        Available = 1,
        //App-object refers to a route that does not exist.
        NoActiveRoute = 2,
        //Store have no configured routes yet. (defaultRoute is NA)
        NoConfiguredRoute = 3,
        //Store is not synchronized yet.
        NotSynced = 4,
        
        //There are apps from a previous version still 
        //present on this site (from the server-side).
        NotMigrated = 5,

        // Other names of the members above, same values.
        Ok = Available,
        AppMisconfigured = NoConfiguredRoute,
        NoNodeAvailable = NoActiveRoute
    }
}
