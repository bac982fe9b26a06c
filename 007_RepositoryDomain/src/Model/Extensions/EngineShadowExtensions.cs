/*
 * Turns model objects into their engine-side shapes and prepares incoming engine app bundle
 * changes. ValidateAndPreProcess checks a bundle's app id and fills in a missing owning app on
 * each changed item. The As... methods delegate to each engine type's To mapper, with extra steps
 * for streams, custom properties and create privileges. Custom property values are grouped per
 * definition by a static comparer declared at the end of the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Repository.Domain.Model.Extensions
{
    public static class EngineShadowExtensions
    {
        /// <summary>
        /// Errors are raised through exceptionProvider, so the caller picks the exception type and
        /// this method only supplies the message.
        /// </summary>
        public static void ValidateAndPreProcess<T>(this EngineAppBundleChange engineAppBundleChange, Guid appId, Func<string, T> exceptionProvider) where T : Exception
        {
            // An empty appId, or a bundle QApp with an empty qID, is rejected before any item is
            // touched.
            if (appId == Guid.Empty || (engineAppBundleChange.QApp != null && engineAppBundleChange.QApp.qID == Guid.Empty))
            {
                throw exceptionProvider("Illegal app id");
            }

            // When the bundle names an app it must be the same one: appId A with QApp.qID B
            // throws.
            if (engineAppBundleChange.QApp != null && engineAppBundleChange.QApp.qID != Guid.Empty)
            {
                if (appId != engineAppBundleChange.QApp.qID)
                {
                    throw exceptionProvider("App id mismatch");
                }
            }

            // A single instance carrying only the id is shared by every patched item across all
            // three collections.
            var app = new EngineApp() { qID = appId };
            
            if (engineAppBundleChange.QChangedObjects != null)
            {
                // Items that already name an app keep it, and null items or null collections are
                // skipped; for appId A, every change whose QItem.qApp is null ends up pointing at
                // the app with qID A.
                foreach (var change in engineAppBundleChange.QChangedObjects.Where(change => change.QItem != null && change.QItem.qApp == null))
                {
                    change.QItem.qApp = app;
                }
            }

            if (engineAppBundleChange.QChangedAppDataSegments != null)
            {
                foreach (var change in engineAppBundleChange.QChangedAppDataSegments.Where(change => change.QItem != null && change.QItem.qApp == null))
                {
                    change.QItem.qApp = app;
                }
            }

            if (engineAppBundleChange.QChangedAppInternals != null)
            {
                foreach (var change in engineAppBundleChange.QChangedAppInternals.Where(change => change.QItem != null && change.QItem.qApp == null))
                {
                    change.QItem.qApp = app;
                }
            }
        }

        public static EngineApp AsEngineApp(this App app)
        {
            // Passes no privileges, so Create and CanCreateDataConnections stay as EngineApp.To
            // set them.
            return app.AsEngineApp(null);
        }

        public static EngineApp AsEngineApp(this App app, List<EngineResourcePrivileges> engineResourcePrivileges)
        {
            var engineApp = EngineApp.To(app);
            engineApp.Stream = app.Stream.AsEngineDummyStream();
            // The null-conditional keeps QCustomProperties null when the app has no custom
            // property values, and ToList runs the lazy grouping at once.
            engineApp.QCustomProperties = app.CustomProperties.AsEngineCustomProperties()?.ToList();

            if (engineResourcePrivileges != null)
            {
                engineApp.Create = engineResourcePrivileges;
                // True when any privilege both allows creation and names a resource ending in
                // "connection", ignoring case, for example "DataConnection".
                engineApp.CanCreateDataConnections = engineResourcePrivileges.Any(x => x.Resource.EndsWith("connection", StringComparison.OrdinalIgnoreCase) && x.CanCreate);
            }

            return engineApp;
        }

        public static EngineAppObject AsEngineAppObject(this AppObject appObject)
        {
            return EngineAppObject.To(appObject);
        }

        public static EngineAppDataSegment AsEngineAppDataSegment(this AppDataSegment appDataSegment)
        {
            return EngineAppDataSegment.To(appDataSegment);
        }

        public static EngineAppInternal AsEngineAppInternal(this AppInternal appInternal)
        {
            return EngineAppInternal.To(appInternal);
        }

        public static EngineDataConnection AsEngineDataConnection(this DataConnection dataConnection)
        {
            var engineDataConnection = EngineDataConnection.To(dataConnection);
            // Handles custom properties the same way as AsEngineApp.
            engineDataConnection.QCustomProperties = dataConnection.CustomProperties.AsEngineCustomProperties()?.ToList();

            return engineDataConnection;
        }

        public static IEnumerable<EngineCustomProperty> AsEngineCustomProperties(this IEnumerable<CustomPropertyValue> customPropertyValues)
        {
            if (customPropertyValues == null)
            {
                return null;
            }

            // Values are grouped through the comparer built on definition Name. Each group gives
            // one property with that definition's name and value type, and its values in input
            // order; for example, values "EU" and "US" of a "Region" definition become one
            // property with QValues [EU, US]. The grouping stays lazy until enumerated.
            return customPropertyValues.GroupBy(value => value.Definition, (definition, values) => new EngineCustomProperty { QName = definition.Name, QType = definition.ValueType, QValues = values.Select(value => value.Value).ToArray() }, _customPropertyDefinitionEqualityComparer);
        }

        public static EngineDummyStream AsEngineDummyStream(this Stream stream)
        {
            if (stream == null)
            {
                return null;
            }

            // Keeps only the stream's name and ID.
            return new EngineDummyStream { Name = stream.Name, Id = stream.ID };
        }

        public static EngineAppObjectAdded AsEngineAppObjectAdded(this AppObject appObject)
        {
            return EngineAppObjectAdded.To(appObject);
        }

        public static EngineAppDataSegmentAdded AsEngineAppDataSegmentAdded(this AppDataSegment appDataSegment)
        {
            return EngineAppDataSegmentAdded.To(appDataSegment);
        }

        public static EngineAppInternalAdded AsEngineAppInternalAdded(this AppInternal appInternal)
        {
            return EngineAppInternalAdded.To(appInternal);
        }

        public static EngineContentLibrary AsEngineContentLibrary(this ContentLibrary contentLibrary)
        {
            return EngineContentLibrary.To(contentLibrary);
        }

        public static EngineStream AsEngineStream(this Stream stream)
        {
            return EngineStream.To(stream);
        }

        /// <summary>
        /// Built from a selector on Name and used by the GroupBy in AsEngineCustomProperties.
        /// </summary>
        private static readonly IEqualityComparer<CustomPropertyDefinition> _customPropertyDefinitionEqualityComparer = new GenericEqualityComparer<CustomPropertyDefinition, string>(x => x.Name);
    }
}
