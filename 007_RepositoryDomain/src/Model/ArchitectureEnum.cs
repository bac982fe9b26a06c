using System;
namespace Repository.Domain.Model
{
    public enum ArchitectureEnum
    {
        // WARNING
        // Enum values can not be changed without implications to backward compatibility
        // When the enum value is serialized and persisted in the database.
        // Thus, we do not define protect/reference-data any more

        Undefined = 0,
        /// <summary>
        /// Implicitly 1, and x64 is 2; do not reorder.
        /// </summary>
        x86,
        x64
    }
}
