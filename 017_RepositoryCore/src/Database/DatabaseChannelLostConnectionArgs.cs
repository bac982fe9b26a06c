/*
 * Event argument carrying, read-only, the database connection whose link was lost.
 */
namespace Repository.Core.Database
{
    public class DatabaseChannelLostConnectionArgs
    {
        public DatabaseChannelLostConnectionArgs(IDatabaseConnection connection) => Connection = connection;

        public IDatabaseConnection Connection { get; }
    }
}
