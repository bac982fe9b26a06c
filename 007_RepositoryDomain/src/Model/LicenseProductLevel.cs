namespace Repository.Domain.Model
{
    public enum LicenseProductLevel
    {
        /// <summary>
        /// This enum has no member with the value 0, so default(LicenseProductLevel) is not a named
        /// member.
        /// </summary>
        Sense = 50
    }   
}
