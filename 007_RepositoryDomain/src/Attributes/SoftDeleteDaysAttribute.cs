using System;
using Repository.Domain.Model;

namespace Repository.Domain.Attributes
{
    /// <summary>
    /// Attribute to specify objects are soft deleted, and to specify how many days they stay in the recycle bin.
    /// NOTE: Deleted objects must explicitly specify deleted property in the model.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SoftDeleteDaysAttribute : Attribute
    {
        private readonly int _days;
        /// <summary>
        /// Days before a soft-deleted object leaves the recycle bin; the value is stored unchecked.
        /// </summary>
        public SoftDeleteDaysAttribute(int days)
        {
            _days = days;
        }

        public int Days { get { return _days; } }
    }
}
