/*
 * Usage settings of a definition allotment; a Class of time marks time allotments, and Minimum
 * becomes the vault item's analyzer time unit.
 */
namespace Repository.Core.Licensing.LicenseServer
{
    public class Usage
    {
        public string Class { get; set; }
        public int Minimum { get; set; }

        public Usage Copy() =>
            new Usage
            {
                Class = Class,
                Minimum = Minimum
            };
    }
}
