/*
 * Checks the shape of App replies: which members a condensed reply carries compared with a full
 * one, and how an App exposes its property values and single-reference IDs through
 * IPersistableObject.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Xunit;

namespace Domain.Tests
{
    public class ShapeTests
    {
        [Fact]
        public void Condensed_app_carries_its_marked_members_and_privileges_but_not_children()
        {
            // The members a condensed (list) reply carries, picked as the REST resolvers pick them.
            var condensed = typeof(App).GetProperties()
                .Where(p => Attribute.IsDefined(p, typeof(InCondensedAttribute)) && !Attribute.IsDefined(p, typeof(InternalAttribute)))
                .Select(p => p.Name).ToList();
            var full = typeof(App).GetProperties().Where(p => Attribute.IsDefined(p, typeof(DataMemberAttribute))).Select(p => p.Name).ToList();

            // Every condensed member must also be a data member, so a condensed reply never holds
            // a member that a full reply lacks.
            Assert.Subset(full.ToHashSet(), condensed.ToHashSet());
            Assert.Contains("ID", condensed);
            Assert.Contains("Stream", condensed);
            Assert.Contains("Privileges", condensed);
            // CustomProperties is a child collection and is in the full reply only.
            Assert.DoesNotContain("CustomProperties", condensed);
            Assert.Contains("CustomProperties", full);
        }

        [Fact]
        public void Full_property_values_and_references_come_from_the_entity_not_the_base()
        {
            var stream = new Stream { ID = Guid.NewGuid() };
            IPersistableObject app = new App { ID = Guid.NewGuid(), Name = "Sales", Stream = stream };

            var values = app.GetPropertyValues();

            Assert.Equal("Sales", values["Name"]);
            Assert.Equal(stream.ID.ToString(), values["Stream.ID"]);
            // An unset reference still has a key in the values, with an empty string as its value.
            Assert.Equal(string.Empty, values["Owner.ID"]);
            Assert.Equal(stream.ID, app.GetSingleReferenceID("Stream"));
            // GetSingleReferenceID returns Guid.Empty for an unset reference rather than throwing.
            Assert.Equal(Guid.Empty, app.GetSingleReferenceID("Owner"));
        }
    }
}
