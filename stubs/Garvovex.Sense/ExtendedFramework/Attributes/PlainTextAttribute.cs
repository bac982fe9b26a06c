// Stand-in for the maker's Garvovex.Sense.ExtendedFramework.Attributes.PlainTextAttribute:
// marks the clear-text side of a secret that is stored encrypted (see CipherTextAttribute).
using System;

namespace Garvovex.Sense.ExtendedFramework.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class PlainTextAttribute : Attribute
    {
    }
}
