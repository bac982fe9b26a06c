/*
 * Maps a numeric ODBC SQL type code to the name of one of the engine's field types.
 */
using Garvovex.Connectors.Common.Metadata;
using OdbcWrapper;

namespace Garvovex.Connectors.Odbc.Services
{
    /// <summary>
    /// The engine's field type for an ODBC SQL data type; types not named here load as text.
    /// </summary>
    public class OdbcDataTypeMetadataService : ISourceDataTypeMetadataService
    {
        public string GetFieldType(int sourceDataType)
        {
            // The cast accepts any int, so a code without a case below, including unknown or
            // negative values, falls to default and loads as Text.
            switch ((SqlDataTypes)sourceDataType)
            {
                case SqlDataTypes.SQL_INTEGER:
                case SqlDataTypes.SQL_SMALLINT:
                    return "Integer";
                case SqlDataTypes.SQL_NUMERIC:
                case SqlDataTypes.SQL_DECIMAL:
                    return "Decimal";
                case SqlDataTypes.SQL_FLOAT:
                case SqlDataTypes.SQL_REAL:
                case SqlDataTypes.SQL_DOUBLE:
                    return "Float";
                case SqlDataTypes.SQL_TYPE_DATE:
                    return "Date";
                case SqlDataTypes.SQL_TYPE_TIME:
                    return "Time";
                // The general datetime code and the typed timestamp code both give Timestamp,
                // while typed dates and times keep their own names.
                case SqlDataTypes.SQL_DATETIME:
                case SqlDataTypes.SQL_TYPE_TIMESTAMP:
                    return "Timestamp";
                default:
                    return "Text";
            }
        }
    }
}
