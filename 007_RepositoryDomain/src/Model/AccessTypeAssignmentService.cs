namespace Repository.Domain.Model
{
    /// <summary>
    /// The param identifies where an Access Type allocation
    /// (or release) came from
    /// </summary>
    public enum AccessTypeAssignmentService
    {
        /// <summary>
        /// Values are implicit from 0, so their order must not change.
        /// </summary>
        Repository, // Allocation coming from an authenticated Hub session
        Licenses,   // Allocation (or release) coming from a launch corridor scenario
        None,       // No assignment service, so every allocation is pushed again

        // Other names of the license service, same value.
        LicenseService = Licenses,
        GarvovexLicenseService = Licenses,
        LicenseServiceInitializer = Licenses,
        LicenseProfessional = Licenses,
        Connector = Licenses
    }
}
