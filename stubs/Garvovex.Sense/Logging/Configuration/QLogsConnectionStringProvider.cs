// Stand-in for the maker's Garvovex.Sense.Logging.Configuration.IQLogsConnectionStringProvider and QLogsUser: the
// logging database's connection string for one of its users, as setup provisions it (protected with the machine's
// data protection key, base64) in the appSettings key "QLogs<user>ConnectionString"; null when not provisioned.
using System.Configuration;

namespace Garvovex.Sense.Logging.Configuration
{
    public enum QLogsUser
    {
        Reader
    }

    public interface IQLogsConnectionStringProvider
    {
        string GetConnectionString(QLogsUser user);
    }

    public class QLogsConnectionStringProvider : IQLogsConnectionStringProvider
    {
        public string GetConnectionString(QLogsUser user)
        {
            return ConfigurationManager.AppSettings["QLogs" + user + "ConnectionString"];
        }
    }
}
