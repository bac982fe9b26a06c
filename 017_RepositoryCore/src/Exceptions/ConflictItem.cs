using System;

namespace Repository.Core.Exceptions
{
    /// <summary>
    /// One item in an edit conflict: the stored object's ID and name, who last modified it and
    /// when. "#readonly#" as the user marks an item that is read-only.
    /// </summary>
    [Serializable]
    public class ConflictItem
    {
        public ConflictItem(Guid id, string name, string modifiedByUserName, DateTime modifiedDate)
        {
            ID = id;
            Name = name;
            ModifiedByUserName = modifiedByUserName;
            ModifiedDate = modifiedDate;
        }

        public Guid ID { get; }

        public string Name { get; }

        public string ModifiedByUserName { get; }

        public DateTime ModifiedDate { get; }
    }
}
