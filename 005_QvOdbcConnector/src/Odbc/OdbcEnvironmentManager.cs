using Garvovex.Connectors.Common.Source;
using OdbcWrapper;

namespace Garvovex.Connectors.Odbc
{
    /// <summary>
    /// The ODBC layer for the process's bitness, made once.
    /// </summary>
    public class OdbcEnvironmentManager : EnvironmentManager
    {
        private IOdbcWrapper odbcWrapper;

        public IOdbcWrapper OdbcWrapper => odbcWrapper ?? (odbcWrapper = global::OdbcWrapper.OdbcWrapper.Create(Is64BitProcess ? OdbcWrapperCreateMode.Odbc64 : OdbcWrapperCreateMode.Odbc32));
    }
}
