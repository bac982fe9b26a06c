// Stand-in for the System.Data.Odbc.OdbcMetaData.xml resource of System.Data, which Mono 6.8 does
// not embed: OdbcConnection.GetSchema reads it and fails without it.
using System.Reflection;

namespace System.Data.Odbc
{
    public static class OdbcMetaDataResource
    {
        private const string ResourceName = "System.Data.Odbc.OdbcMetaData.xml";
        private static bool _registered;

        /// <summary>
        /// Lets the runtime find the resource in this assembly when System.Data lacks it. Call once
        /// at start-up; later calls do nothing.
        /// </summary>
        public static void Register()
        {
            if (_registered)
                return;
            _registered = true;
            AppDomain.CurrentDomain.ResourceResolve += (sender, args) =>
                args.Name == ResourceName ? typeof(OdbcMetaDataResource).Assembly : null;
        }
    }
}
