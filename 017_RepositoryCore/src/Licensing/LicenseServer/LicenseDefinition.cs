/*
 * Holds a license definition returned by the license service: number, validity interval text,
 * blacklist flag, allotments and features. The Copy methods clone each level, so a copy can be
 * changed without touching the source.
 */
using System.Linq;

namespace Repository.Core.Licensing.LicenseServer
{
    public class LicenseDefinition
    {
        public string LicenseNumber { get; set; }
        /// <summary>
        /// Interval text in "start/end" form, where "." marks an open end; the parser treats null
        /// or empty as always valid.
        /// </summary>
        public string Valid { get; set; }
        public bool BlackListed { get; set; }
        public LicenseDefinitionAllotment[] Allotments { get; set; }
        public Feature[] Features { get; set; }

        /// <summary>
        /// Null arrays stay null in the copy rather than becoming empty.
        /// </summary>
        public LicenseDefinition Copy() =>
            new LicenseDefinition
            {
                LicenseNumber = LicenseNumber,
                Valid = Valid,
                BlackListed = BlackListed,
                Allotments = Allotments?.Select(allotment => allotment.Copy()).ToArray(),
                Features = Features?.Select(feature => feature.Copy()).ToArray()
            };
        public class Provision
        {
            public string AccessType { get; set; }
            public Provision Copy() =>
                    new Provision
                    {
                        AccessType = AccessType
                    };
        }

        public class Unit
        {
            public int Count { get; set; }
            public string Valid { get; set; }
            public string Report { get; set; }

            public Unit Copy() =>
                new Unit { Count = Count, Valid = Valid, Report = Report };
        }

        public class Feature
        {
            public string Name { get; set; }
            public string Value { get; set; }
            public string Valid { get; set; }
            /// <summary>
            /// The parser compares Value against literal strings such as true or yes, ignoring
            /// case.
            /// </summary>
            public Feature Copy() =>
                new Feature { Name = Name, Value = Value, Valid = Valid };
        }
    }
}
