// Stand-in for the maker's licence serial check (GarvovexYZX, in Garvovex.Sense.Lef): the check string of a licence
// serial and the test of a control number. Both come from the maker's licensing algorithm, which is not part of
// this project, so no serial or control number is ever accepted: the check string is one no stored licence
// holds, and every control number fails. The licence checks of the service stay in force.
using System;

namespace Garvovex.Sense.Lef
{
    public static class GarvovexYZX
    {
        public static string CalculateSerialCheckString(string serial, string organization, string name)
        {
            return "unverifiable:" + Guid.NewGuid().ToString("N");
        }

        public static bool XYZ1(string serial, string control)
        {
            return false;
        }
    }
}
