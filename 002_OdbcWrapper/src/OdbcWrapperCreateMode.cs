/*
 * Chooses 32-bit or 64-bit ODBC, or lets this be automatic.
 */
namespace OdbcWrapper
{
	public enum OdbcWrapperCreateMode
	{
		Odbc32,
		Odbc64,
		Automatic
	}
}
