/*
 * ODBC return codes, where negative values mean failure and the others mean success or a status.
 */
namespace OdbcWrapper
{
	public enum SqlReturnCode
	{
		SqlSuccess = 0,
		SqlSuccessWithInfo = 1,
		SqlStillExecuting = 2,
		SqlNeedData = 99,
		SqlNoData = 100,

		SqlError = -1,
		SqlInvalidHandle = -2
	}
}
