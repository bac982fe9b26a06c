using System;
namespace Repository.Domain.Model
{
    public enum AccessContextEnum
    {
        // WARNING
        // Enum values can not be changed without implications to backward compatibility
        // When the enum value is serialized and persisted in the database.
        // Thus, we do not define protect/reference-data any more

        Application = 0,
        /// <summary>
        /// Implicitly 1; persisted values depend on this order.
        /// </summary>
        Default,
        Edit
    }
}
