using System;

namespace Repository.Domain.Attributes
{
    /// <summary>
    /// Annotation for classes that marks a member a JsonRpc2Member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class JsonRpc2MemberAttribute : Attribute
    {
        /// <summary>
        /// Takes no arguments; it is read only through its presence on a class.
        /// </summary>
        public JsonRpc2MemberAttribute()
        {
        }
    }
}
