// Stand-in for the maker's connector SDK command server (Garvovex.Connectors.Common.Server): carries the
// engine's commands to the connector and its answers back, one JSON object a line over standard input
// and output.
using System;
using GarvovexView.Qvx.QvxLibrary.Logging;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Garvovex.Connectors.Common
{
    public class Server
    {
        /// <summary>
        /// Answers one command; set by the commands controller.
        /// </summary>
        public Func<JObject, JToken> CommandHandler { get; set; }

        /// <summary>
        /// args[0] is the pipe name the engine started the connector with (it names the log entries).
        /// Reads commands until "terminate" or the end of input; a failed command is answered with
        /// its error and the next one is read.
        /// </summary>
        public int Run(string[] args)
        {
            GlobalContext.Properties["pipeName"] = args.Length > 0 ? args[0] : null;
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                if (string.IsNullOrWhiteSpace(line))
                {
                    continue;
                }

                var response = new JObject();
                string command = null;
                try
                {
                    var request = JObject.Parse(line);
                    command = (string)request["command"];
                    QvxLogger.Log.Info(QvxLogger.LogCommandData ? "Command " + line : "Command " + command);
                    response["result"] = CommandHandler(request);
                }
                catch (Exception exception)
                {
                    QvxLogger.Log.Error("Command " + command + " failed", exception);
                    response["error"] = exception.Message;
                }

                Console.Out.WriteLine(response.ToString(Formatting.None));
                Console.Out.Flush();
                if (command == "terminate")
                {
                    break;
                }
            }

            return 0;
        }
    }

    /// <summary>
    /// Published when the engine connects, so what was kept for an earlier connection is dropped.
    /// </summary>
    public class ConnectEvent
    {
    }
}
