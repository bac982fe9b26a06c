/*
 * Pairs a QuerySet with a list of PersistableObjectPair entries, which are either supplied
 * directly or built from source items; only the constructors assign either property.
 */
using System.Collections.Generic;
using System.Linq;
using EntityFramework.Extensions;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
namespace Repository.Core.Repository.Database.Common
{
    public class EntityQuerySet
    {
        public List<PersistableObjectPair> SourceItemPairs { get; private set; }
        public QuerySet QuerySet { get; private set; }
        /// <summary>
        /// Stores the caller's list itself, so any later change the caller makes to that list shows
        /// through SourceItemPairs.
        /// </summary>
        public EntityQuerySet(List<PersistableObjectPair> sourceItemPairs, QuerySet querySet)
        {
            this.SourceItemPairs = sourceItemPairs;
            this.QuerySet = querySet;
        }

        /// <summary>
        /// Wraps each item in a new PersistableObjectPair and calls ToList at once, so the list is
        /// built here; a null sourceItems throws from Select.
        /// </summary>
        public EntityQuerySet(IEnumerable<IPersistableObject> sourceItems, QuerySet querySet) => (SourceItemPairs, QuerySet) = (sourceItems.Select(item => new PersistableObjectPair(item)).ToList(), querySet);

    }
}
