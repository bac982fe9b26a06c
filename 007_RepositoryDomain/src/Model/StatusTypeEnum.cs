/*
 * Status kinds: Migration is 0 and the default, Import is 1.
 */
namespace Repository.Domain.Model
{
	public enum StatusTypeEnum
	{
		Migration,
		Import
	}

}
