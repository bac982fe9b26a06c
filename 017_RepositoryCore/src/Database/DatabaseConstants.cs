/*
 * Connection string names for the QSR and QSMQ databases and for the postgres admin connection.
 */
namespace Repository.Core.Database
{
    public static class DatabaseConstants
    {
        public const string QSR_CONNECTION_STRING_NAME = "QSR";
        public const string QSMQ_CONNECTION_STRING_NAME = "QSMQ";
        public const string ADMIN_CONNECTION_STRING_NAME = "postgres";
    }
}
