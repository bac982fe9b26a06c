/*
 * Maps an Allotment to its AccessTypeEnum: Professional maps to ProfessionalAccessType, Analyzer
 * to Analyzer and Analyzer_Time to AnalyzerTimeAccessType.
 */
using System;
using Repository.Domain.Model;

namespace Repository.Core.Licensing.LicenseServer
{
    public static class AllotmentExtensions
    {
        public static AccessTypeEnum ToAccessType(this Allotment allotment)
        {
            switch (allotment)
            {
                case Allotment.Professional:
                    return AccessTypeEnum.ProfessionalAccessType;
                case Allotment.Analyzer:
                    return AccessTypeEnum.Analyzer;
                case Allotment.Analyzer_Time:
                    return AccessTypeEnum.AnalyzerTimeAccessType;
                // Any other value, such as an integer cast to Allotment without a matching member,
                // throws and carries that value in the exception.
                default:
                    throw new ArgumentOutOfRangeException(nameof(allotment), allotment, null);
            }
        }
    }
}
