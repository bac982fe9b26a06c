/*
 * Lists the attribute keys of LefAttribute; as a plain enum its 22 members take values 0 to 21 in
 * declaration order, so inserting one renumbers all later members.
 */
namespace Repository.Core.Licensing.Extensions
{
    public enum LefAttribute
    {
        ProductLevel,
        Product,
        Subscription,
        TimeLimit,
        Tokens,
        Professional,
        Analyzer,
        NumberOfApps,
        NoOfCores,
        PlatformNoOfCores,
        IgnoreTokens,
        TestEdition,
        SpecialEdition,
        CloudServices,
        AnalyzerTime,
        AnalyzerTimeUnit,
        Customer,
        DataMarketPackage,
        QdmEssentials,
        Elastic,
        QsmBlackBerryDynamics,
        Qls
    }
}
