namespace Repository.Core.Repository.Common
{
    using global::Repository.Domain.Model.Interfaces;
    using global::Repository.Domain.Repository.Common;
    using global::Repository.Domain.Validation;

    /// <summary>
    /// Helpers for repository calls that are used together during node registration.
    /// </summary>
    static class ExternalRepositoryExtensions
    {
        /// <summary>
        /// Identify and add
        /// </summary>
        public static void IdentifyAndAdd<T>(this IModelRepository<T> repository, T item)
            where T : class, IValidatable<T>, IRepositoryObject
        {
            // Identify runs first so the item's ID is set before Add stores it.
            repository.Identify(item);
            repository.Add(item, false);
        }
    }
}
