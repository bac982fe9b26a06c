/*
 * Checks two equality comparers from the domain model: the ID comparer counts objects as equal
 * when their IDs match, whatever their other fields, and the selection-item comparer counts items
 * as duplicates when their ObjectID matches, whatever their own ID.
 */
using System;
using System.Linq;
using Repository.Domain.Model;
using Repository.Domain.Model.Comparers;
using Xunit;

namespace Domain.Tests
{
    public class ComparerTests
    {
        [Fact]
        public void Resource_objects_are_the_same_by_id_alone()
        {
            var id = Guid.NewGuid();
            var comparer = IDObjectEqualityComparer.Instance;
            var user = new User { ID = id, Name = "a" };

            Assert.True(comparer.Equals(user, new User { ID = id, Name = "b" }));
            Assert.Equal(comparer.GetHashCode(user), comparer.GetHashCode(new User { ID = id }));
            Assert.False(comparer.Equals(user, new User { ID = Guid.NewGuid() }));
            // Two nulls are not equal under this comparer, so a null never matches anything, not
            // even another null.
            Assert.False(comparer.Equals(null, null));
            Assert.Single(new[] { user, new User { ID = id } }.Distinct(new IDObjectEqualityComparer<User>()));
        }

        [Fact]
        public void Selection_items_are_duplicates_when_they_name_the_same_object()
        {
            var objectId = Guid.NewGuid();
            var items = new[]
            {
                new SelectionItem { ID = Guid.NewGuid(), ObjectID = objectId },
                new SelectionItem { ID = Guid.NewGuid(), ObjectID = objectId },
                new SelectionItem { ID = Guid.NewGuid(), ObjectID = Guid.NewGuid() },
            };

            // The first two items differ in ID but share objectId, so Distinct keeps one of them
            // plus the third: 3 items give 2.
            Assert.Equal(2, items.Distinct(new SelectionItemEqualityComparer<SelectionItem>()).Count());
        }
    }
}
