/*
 * Holds fixed folder names, file base names and file extensions as static read-only string
 * properties, for example "app", "object" and "sheet" as folders and "qblob", "json" and "txt" as
 * extensions.
 */
namespace Repository.Core.Resource.Common
{
    /// <summary>
    /// The class is not static, but all of its members are static and it holds no state, so
    /// creating an instance gives nothing.
    /// </summary>
    internal class AppResourceConstants
    {
        public static string APP_FOLDERNAME
        {
            get { return "app"; }
        }

        /// <summary>
        /// Extensions are returned without a leading dot, so any code that joins a file name to one
        /// of them has to add the dot itself.
        /// </summary>
        public static string DATABLOB_EXTENSION
        {
            get { return "qblob"; }
        }

        public static string JSON_EXTENSION
        {
            get { return "json"; }
        }

        public static string SCRIPT_EXTENSION
        {
            get { return "txt"; }
        }

        public static string SCRIPT_FILENAME
        {
            get { return "Script"; }
        }

        /// <summary>
        /// This is a separate base name from SCRIPT_FILENAME, so the calendar script and the main
        /// script are held as two different names.
        /// </summary>
        public static string CALENDAR_SCRIPT_FILENAME
        {
            get { return "StandardCalendarScript"; }
        }

        public static string CALENDAR_JSON_FILENAME
        {
            get { return "calendar"; }
        }

        /// <summary>
        /// Like the other file names here, this is a bare name, and the extension is chosen
        /// separately from the extension properties above.
        /// </summary>
        public static string PROPERTIES_FILENAME
        {
            get { return "properties"; }
        }

        public static string BOOKMARK_FOLDERNAME
        {
            get { return "bookmark"; }
        }

        public static string OBJECT_FOLDERNAME
        {
            get { return "object"; }
        }

        public static string GROUP_FOLDERNAME
        {
            get { return "group"; }
        }

        public static string VARIABLE_FOLDERNAME
        {
            get { return "variable"; }
        }

        public static string UNDO_FOLDERNAME
        {
            get { return "undo"; }
        }

        public static string SHEET_FOLDERNAME
        {
            get { return "sheet"; }
        }
        public static string SNAPSHOT_FOLDERNAME
        {
            get { return "snapshot"; }
        }

        public static string STORY_FOLDERNAME
        {
            get { return "story"; }
        }

        public static string SLIDE_FOLDERNAME
        {
            get { return "slide"; }
        }
    }
}
