/*
 * Maps an exception to a localized TranslatedEngineServiceException by testing its message against
 * a fixed, ordered series of known engine and server error texts. Some tests need the whole
 * message to equal a phrase, ignoring case. Others look for a substring in the lowercased or
 * uppercased message, such as the LOCERR_ error codes. The first test that matches picks the
 * localized resource, and the original exception is kept as the inner exception. When nothing
 * matches, the caller gets null and a false flag.
 */
using System;
using Repository.Core.Exceptions;
using Repository.Localization;

namespace Repository.Core.Resource.Support
{
    /// <summary>
    /// Stateless holder for the static mapping method; it has no fields, so concurrent calls share
    /// nothing.
    /// </summary>
    public class LocalizationSupport
    {
        /// <summary>
        /// Returns the translated exception and sets localizationSucceeded to true on a match. With
        /// no match it returns null and sets the flag to false, so callers must test the flag or
        /// the result before using it. It reads ex.Message many times, so a null ex throws a
        /// NullReferenceException.
        /// </summary>
        public static TranslatedEngineServiceException GetLocalizedException(Exception ex,
            out bool localizationSucceeded)
        {
            // Set first so that every early return below reports success without touching the flag
            // again.
            localizationSucceeded = true;
            // Exact, case-insensitive equality: a message with any extra text, such as a trailing
            // period, fails this test and falls through to the later checks.
            if (string.Compare(ex.Message, "Unable to connect to the remote server",
                StringComparison.OrdinalIgnoreCase) == 0)
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_app_upload_server_connection_failure, ex);
            // Exact match on the engine timeout text; the escaped quotes are part of the compared
            // message.
            if (string.Compare(ex.Message, "Method \"QTProduct\" timed out", StringComparison.OrdinalIgnoreCase) == 0 )
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_engine_timeout, ex);
            // Substring checks on the lowercased message. Both phrases lead to the same
            // connection-failure resource as the exact match above, so that resource can come from
            // either a whole or a partial message.
            if (ex.Message.ToLowerInvariant().Contains("connection failed after") || ex.Message.ToLowerInvariant().Contains("unable to keep connection open"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_app_upload_server_connection_failure, ex);
            // The migration and version texts here and in the next two checks are compared whole,
            // so only these exact messages, ignoring case, reach their resources.
            if (string.Compare(ex.Message, "App migration failed: Migration failed",
                StringComparison.OrdinalIgnoreCase) == 0)
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_app_migrator_failure, ex);
            if (string.Compare(ex.Message, "App migration timeout", StringComparison.OrdinalIgnoreCase) == 0)
                return new TranslatedEngineServiceException(() => QRS.repository_core_repository_app_migration_timeout, ex);
            if (string.Compare(ex.Message, "App version mismatch: App is not migrated",
                StringComparison.OrdinalIgnoreCase) == 0)
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_app_version_mismatch, ex);
            // From here on the tests are substring matches, so order matters: a message holding
            // several of the phrases gets the resource of the earliest one.
            if (ex.Message.ToLowerInvariant().Contains("corrupt data"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_app_corrupt, ex);
            // Example of ordering: a message containing both "invalid app" and "connectionstring"
            // matches here and never reaches the connection-string test below.
            if (ex.Message.ToLowerInvariant().Contains("app invalid") || ex.Message.ToLowerInvariant().Contains("invalid app"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_app_invalid, ex);
            // Lowercasing keeps underscores, so LOCERR_PERSISTENCE_WRITE_FAILED becomes
            // locerr_persistence_write_failed. That text lacks "write failed" with a space, so it
            // passes on to its own check further down.
            if (ex.Message.ToLowerInvariant().Contains("write failed") || ex.Message.ToLowerInvariant().Contains("rest client response error"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_rest_timeout, ex);
            // Both words must appear somewhere in the lowercased message, in any order and not
            // necessarily next to each other.
            if (ex.Message.ToLowerInvariant().Contains("connectionstring") && ex.Message.ToLowerInvariant().Contains("invalid"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_validation_common_persistencevalidator_invalid_connection_string, ex);
            // The LOCERR_ codes are searched in the uppercased message, so a code matches in any
            // letter case and anywhere within a longer message.
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_GENERIC_ABORTED"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_engine_operation_aborted, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_GENERIC_NOT_FOUND"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_resource_not_found, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_GENERIC_ALREADY_EXISTS"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_resource_exists, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_GENERIC_INVALID_PATH"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_invalid_path, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_GENERIC_OUT_OF_MEMORY"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_engine_out_of_memory, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_GENERIC_NOT_INITIALIZED"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_engine_not_initialized, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_GENERIC_INTERNAL_ERROR"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_engine_internal_error, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_APP_NOT_FOUND"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_app_not_found, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_APP_IMPORT_FAILED"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_engine_app_import_failed, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_APP_SAVE_FAILED"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_engine_app_save_failed, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_APP_CREATE_FAILED"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_engine_app_creation_failed, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_CONNECTION_ALREADY_EXISTS"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_engine_app_connection_exits, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_CONNECTION_NOT_FOUND"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_engine_app_connection_not_found, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_CONNECTION_FAILED_TO_LOAD"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_engine_app_connection_failed_to_load, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_CONNECTION_FAILED_TO_IMPORT"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_engine_app_connection_failed_to_import, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_CONNECTION_NAME_IS_INVALID"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_engine_app_connection_invalid_name, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_FILE_ACCESS_DENIED"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_engine_file_access_denied, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_FILE_FORMAT_UNSUPPORTED"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_engine_invalid_file_format, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_FILE_OPENED_IN_UNSUPPORTED_MODE"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_engine_app_opened_in_unsupported_mode, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_SERVER_BUSY"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_engine_service_busy, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_PERSISTENCE_WRITE_FAILED"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_engine_write_failed, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_PERSISTENCE_READ_FAILED"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_engine_read_failed, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_PERSISTENCE_DELETE_FAILED"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_engine_delete_failed, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_PERSISTENCE_NOT_FOUND"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_engine_persistence_not_found, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_PERSISTENCE_UNSUPPORTED_VERSION"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_engine_unsupported_version, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_PERSISTENCE_MIGRATION_CANCELLED"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_engine_migration_cancelled, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_PERSISTENCE_DISK_FULL"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_disk_full, ex);
            if (ex.Message.ToUpperInvariant().Contains("LOCERR_GENERIC_UNSUPPORTED_IN_PRODUCT_VERSION"))
                return new TranslatedEngineServiceException(() => QRS.repository_core_resource_support_engine_generic_unsupported_version, ex);
            // Reached only when no test matched, so the result is null and the flag false.
            localizationSucceeded = false;
            return null;
        }
    }
}
