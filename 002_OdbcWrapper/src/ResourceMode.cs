/*
 * Picks a resource bitness; GetResource also uses each value, negated, as a shift.
 */
namespace OdbcWrapper
{
	public enum ResourceMode
	{
		Mode86 = 86,
		Mode64 = 64
	}
}
