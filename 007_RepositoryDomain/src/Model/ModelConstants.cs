namespace Repository.Domain.Model
{
    /// <summary>
    /// Defined constant values used in the Model
    /// </summary>
    public static class ModelConstants
    {
        /// <summary>
        /// These constants are string keys that identify data-connection types.
        /// </summary>
        public static class DataConnection
        {

            /// <summary>
            /// The key'ed connection type suffix
            /// </summary>
            public const string TYPE_POSTFIX_CONNECTION = "connection";

            /// <summary>
            /// File System connection type
            /// </summary>
            public const string TYPE_FOLDER = "folder";

            /// <summary>
            /// OLE DB connection type
            /// </summary>
            public const string TYPE_OLEDB = "oledb";

            /// <summary>
            /// ODBC connection type
            /// </summary>
            public const string TYPE_ODBC = "odbc";

            /// <summary>
            /// REST search connection type (internet)
            /// </summary>
            public const string TYPE_INTERNET = "internet";

            /// <summary>
            /// Custom connection type
            /// </summary>
            public const string TYPE_CUSTOM = "custom";
        }

        /// <summary>
        /// These constants are string type names of app objects; any comparison against them must
        /// use these exact lowercase spellings.
        /// </summary>
        public static class AppObject
        {          
            public const string TYPE_BOOKMARK = "bookmark";
            public const string TYPE_SNAPSHOT = "snapshot";
            public const string TYPE_STORY = "story";
            public const string TYPE_USERSTATE = "userstate";           
            public const string TYPE_SHEET = "sheet";
            public const string TYPE_DIMENSION = "dimension";
            public const string TYPE_MEASURE = "measure";
            public const string TYPE_MASTEROBJECT = "masterobject";
        }

    }

}
