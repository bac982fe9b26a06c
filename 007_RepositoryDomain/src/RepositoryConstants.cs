using System;

namespace Repository.Domain
{
    public static class RepositoryConstants
    {
        /// <summary>
        /// The server types a resource is hosted in; bit flags that can be combined.
        /// </summary>
        [Flags]
        public enum ServerPermissions
        {
            CentralMn = 1,
            CentralPg = 2,
            ALL = ~0
        }
    }
}
