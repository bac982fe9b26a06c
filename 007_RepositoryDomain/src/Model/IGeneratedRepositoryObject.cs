/*
 * Minimal contract of a Guid ID, created and modified timestamps and the modifying user's name; it
 * inherits no other interface.
 */
using System;

namespace Repository.Domain.Model
{
     public interface IGeneratedRepositoryObject
    {
        Guid ID { get; set; }
        DateTime CreatedDate { get; set; }
        DateTime ModifiedDate { get; set; }
        string ModifiedByUserName { get; set; }
    }
}
