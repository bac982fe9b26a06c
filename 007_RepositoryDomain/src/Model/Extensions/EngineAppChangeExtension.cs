/*
 * Checks an EngineAppChange against an app ID, then fills in the app reference on changed items
 * that lack one. It throws ValidationFailedException when appId is empty, when the change's own
 * QApp has an empty ID, or when the two IDs differ; a change without QApp is checked on appId
 * alone. Items that pass all share one new EngineApp carrying only that ID.
 */
using Garvovex.Sense.Common.Exceptions;
using Repository.Core.Exceptions;
using System;
using System.Linq;

namespace Repository.Domain.Model.Extensions
{
    public static class EngineAppChangeExtension
    {
        public static void ValidateAndPreProcess(
            this EngineAppChange engineAppChange, Guid appId)
        {
            if (appId == Guid.Empty || (engineAppChange.QApp != null && engineAppChange.QApp.qID == Guid.Empty))
            {
                throw new ValidationFailedException("Illegal app id");
            }

            // By this point any QApp present has a non-empty ID, so only a mismatch with appId can
            // still fail.
            if (engineAppChange.QApp != null && engineAppChange.QApp.qID != Guid.Empty && appId != engineAppChange.QApp.qID)
                throw new ValidationFailedException("App id mismatch");

            var engineApp = new EngineApp
            {
                qID = appId
            };

            // A null collection is skipped, as are null items; items that already name an app keep
            // it.
            if (engineAppChange.QChangedObjects != null)
            {
                foreach (var change in engineAppChange.QChangedObjects.Where(change => change.QItem != null && change.QItem.qApp == null))
                    change.QItem.qApp = engineApp;
            }

            if (engineAppChange.QChangedAppDataSegments != null)
            {
                foreach (var change in engineAppChange.QChangedAppDataSegments.Where(change => change.QItem != null && change.QItem.qApp == null))
                    change.QItem.qApp = engineApp;
            }

            if (engineAppChange.QChangedAppInternals != null)
            {
                foreach (var change in engineAppChange.QChangedAppInternals.Where(change => change.QItem != null && change.QItem.qApp == null))
                    change.QItem.qApp = engineApp;
            }

        }
    }
}
