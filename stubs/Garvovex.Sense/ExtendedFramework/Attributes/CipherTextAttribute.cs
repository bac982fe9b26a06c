// Stand-in for the maker's Garvovex.Sense.ExtendedFramework.Attributes.CipherTextAttribute:
// marks the stored, encrypted side of a secret (see PlainTextAttribute).
using System;

namespace Garvovex.Sense.ExtendedFramework.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class CipherTextAttribute : Attribute
    {
    }
}
