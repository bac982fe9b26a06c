/*
 * Presets a spreadsheet driver connection string with bracketed sheet names as tables;
 * TablesExists strips the brackets before matching, while the queries keep them.
 */
using Garvovex.Sense.UserDirectoryConnector;
using Repository.Localization;

namespace Repository.UserDirectoryConnectors.ODBC
{
    public class OdbcExcel : ODBC
    {
        public OdbcExcel()
        {
            VisibleConnectionString.Value =
                "DRIVER={Microsoft Excel Driver (*.xls, *.xlsx, *.xlsm, *.xlsb)};DBQ=C:\\ExcelODBCUDC.xlsx";
            UsersTableName.Value = "[Sheet1$]";
            AttributesTableName.Value = "[Sheet2$]";
        }
        public override string UserDirectoryTypeLocalizedName
        {
            get { return QRS.repository_userdirectoryconnectors_odbc_excel_userdirectorytype; }
        }
    }
}
