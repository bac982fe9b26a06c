using System;
using Repository.Domain.Model;

namespace Repository.Domain.Attributes
{
    /// <summary>
    /// Attribute to specify objects are hard deleted and how many days they stay in the recycle bin.
    /// NOTE: Deleted objects must explicitly specify deleted property in the model.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class HardDeleteDaysAttribute : Attribute
    {
        /// <summary>
        /// The value is stored as given, so zero or negative day counts are not rejected.
        /// </summary>
        private readonly int _days;
        public HardDeleteDaysAttribute(int days)
        {
            _days = days;
        }

        /// <summary>
        /// Number of days the annotated object stays in the recycle bin before it is hard deleted.
        /// </summary>
        public int Days { get { return _days; } }
    }
}
