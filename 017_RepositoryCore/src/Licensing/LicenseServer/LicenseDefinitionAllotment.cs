/*
 * Makes a copy of a license allotment with its scalar fields and nested objects. The nested usage,
 * provisions and units come from each object's own Copy, so the copy holds new arrays rather than
 * the source's array instances.
 */
using System.Linq;
using Garvovex.Sense.ExtendedFramework.Extensions;

namespace Repository.Core.Licensing.LicenseServer
{
    public class LicenseDefinitionAllotment
    {
        public string Name { get; set; }
        public Usage Usage { get; set; }
        public string Valid { get; set; }
        public int Consumed { get; set; }
        public LicenseDefinition.Provision[] Provisions { get; set; }
        public LicenseDefinition.Unit[] Units { get; set; }

        /// <summary>
        /// A null Usage, Provisions or Units stays null in the copy, because the null-conditional
        /// operators skip the Copy and Select calls.
        /// </summary>
        public LicenseDefinitionAllotment Copy()
        {
            return new LicenseDefinitionAllotment
            {
                Name = Name, 
                Usage = Usage?.Copy(), 
                Valid = Valid, 
                Consumed = Consumed, 
                Provisions = Provisions?.Select(provision => provision.Copy()).ToArray(), 
                Units = Units?.Select(unit => unit.Copy()).ToArray()
            };
        }
    }
}
