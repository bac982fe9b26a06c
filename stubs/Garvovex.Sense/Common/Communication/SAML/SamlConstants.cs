// Stand-in for the maker's Garvovex.Sense.Common.Communication.SAML.SamlConstants: an attribute mapping written in
// square brackets ("[value]") is a constant value, not the name of an attribute in the assertion.
using System.Text.RegularExpressions;

namespace Garvovex.Sense.Common.Communication.SAML
{
    public static class SamlConstants
    {
        public static readonly Regex SAML_ATTRIBUTE_CONSTANT_VALUE_PATTERN = new Regex(@"^\[.*\]$", RegexOptions.Compiled);
    }
}
