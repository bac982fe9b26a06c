/*
 * Checks what ModelRegistry reports about the App model: its forward relations and their kinds,
 * the types that depend on it, and the mapping between resource names, public property names and
 * CLR property names in both directions. It also checks which properties rules may read.
 */
using System;
using System.Linq;
using Repository.Domain;
using Repository.Domain.Exceptions;
using Repository.Domain.Model;
using Xunit;

namespace Domain.Tests
{
    public class ModelRegistryTests
    {
        [Fact]
        public void App_relations_tell_references_from_children_and_optional_from_mandatory()
        {
            // Keys the relations by property name; ToDictionary would throw if two relations
            // shared one.
            var relations = ModelRegistry.LookupRelations(typeof(App), ModelRelationDirection.Forward).ToDictionary(r => r.RelatedByPropertyName);

            Assert.True(relations["Owner"].IsSingle && !relations["Owner"].IsChild && !relations["Owner"].IsOptional);
            Assert.True(relations["Stream"].IsSingle && relations["Stream"].IsOptional);
            Assert.True(!relations["CustomProperties"].IsSingle && relations["CustomProperties"].IsChild);
            Assert.Equal(typeof(Stream), relations["Stream"].RelatedToType);
        }

        [Fact]
        public void Dependents_of_an_app_are_its_mandatory_single_references()
        {
            var dependents = ModelRegistry.LookupDependentRelations(typeof(App)).Select(r => r.Type).ToList();

            Assert.Contains(typeof(AppObject), dependents);
            // An ExecutionSession is related to an App, but it is not a dependent, so only
            // mandatory single references count.
            Assert.DoesNotContain(typeof(ExecutionSession), dependents);
        }

        [Fact]
        public void Resource_names_and_public_property_names_resolve_both_ways()
        {
            Assert.Equal("App.Object", ModelRegistry.LookupResourceFullName(typeof(AppObject)));
            Assert.Equal(typeof(AppObject), ModelRegistry.GetModelInterfaceType("app.object"));
            // The lookup ignores case ("app.object" finds App.Object), and an unknown name gives
            // null when no ModelKind is passed.
            Assert.Null(ModelRegistry.GetModelInterfaceType("NoSuchResource"));
            // Passing ModelKind.Any turns the same miss into a ModelException.
            Assert.Throws<ModelException>(() => ModelRegistry.GetModelInterfaceType("NoSuchResource", ModelKind.Any));

            Assert.Equal("modifiedDate", ModelRegistry.LookupPropertyPublicName(typeof(App), "ModifiedDate"));
            Assert.Equal("ModifiedDate", ModelRegistry.LookupPropertyName(typeof(App), "modifiedDate"));
            // A schema path joins the resource name with the camel-case public name of the
            // property.
            Assert.Equal("App.name", new App().GetSchemaPath("Name"));
        }

        [Fact]
        public void Rules_see_only_security_accessible_properties()
        {
            var names = ModelRegistry.GetSecurityAccessiblePropertyNames(typeof(App));

            Assert.Contains(names, n => n.Equals("name", StringComparison.OrdinalIgnoreCase));
            // Name is visible to rules but Description is not, so the list is a filtered subset of
            // App's properties.
            Assert.DoesNotContain(names, n => n.Equals("description", StringComparison.OrdinalIgnoreCase));
        }
    }
}
