/*
 * Product levels numbered explicitly from 50 to 67, with Sn an alias for Sense (50). No member has
 * value 0, so default(LicenseProductLevel) matches no named member.
 */
namespace Repository.Domain.Model
{
    public enum LicenseProductLevel
    {
        Sense = 50,
        All = 51,
        Analyzer = 52,
        Base = 53,
        DATAMARKET = 54,
        EX = 55,
        Enterprise = 56,
        EnterprisePresentationCapacity = 57,
        FOUNDATION = 58,
        GARVORA = 59,
        Garvovex = 60,
        GarvovexSenseEnterprise = 61,
        HubLogin = 62,
        Igroup = 63,
        Input = 64,
        LicenseProductLevelAnalytics = 65,
        Professional = 66,
        RuleServerHostNameAndOs = 67,
        Sn = Sense
    }   
}
