using System;

namespace Repository.Domain.Model
{
    public enum AnonymousAccessModeEnum
    {
        // WARNING
        // Enum values can not be changed without implications to backward compatibility
        // When the enum value is serialized and persisted in the database.
        // Thus, we do not define protect/reference-data any more

        NoAnonymousUser = 0,
        /// <summary>
        /// Implicitly 1, and AlwaysAnonymous is 2; persisted values depend on this order.
        /// </summary>
        AllowAnonymous,
        AlwaysAnonymous
    }

    /// <summary>
    /// Values are implicit from Undefined = 0, which is also the default of an unset field.
    /// </summary>
    public enum AbortReasonEnum
    {
        //Should always be our default value.
        Undefined,
        //User aborts long-running task, manually.
        Manual,
        //Long-running task hit timeout mark on task-level.
        Timeout,
        //Underlying task object was deleted before the Task was managed to complete.
        DeletedTask
    }
}
