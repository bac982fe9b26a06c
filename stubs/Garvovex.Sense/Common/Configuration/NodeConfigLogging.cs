// Stand-in for the maker's node settings logging in Garvovex.Sense.Common.Configuration: Log writes each setting of
// a settings class (and of the settings classes it holds) with its value to the given log.
using System.Linq;
using System.Reflection;
using Garvovex.Sense.Logging;

namespace Garvovex.Sense.Common.Configuration
{
    public static class NodeConfigLogging
    {
        public static void Log(this INodeConfigBase config, IQSLog log)
        {
            Log(config, log, string.Empty);
        }

        private static void Log(INodeConfigBase config, IQSLog log, string prefix)
        {
            var properties = config.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(property => property.GetIndexParameters().Length == 0)
                .OrderBy(property => property.Name);
            foreach (var property in properties)
            {
                var value = property.GetValue(config);
                if (value is INodeConfigBase settings)
                {
                    Log(settings, log, prefix + property.Name + ".");
                }
                else
                {
                    var set = value is INodeConfigValue configValue && configValue.IsSet ? " (set)" : string.Empty;
                    log.Info($"Node config {prefix}{property.Name}: {value}{set}");
                }
            }
        }
    }
}
