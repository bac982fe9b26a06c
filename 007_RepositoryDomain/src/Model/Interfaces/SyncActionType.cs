/*
 * Cache sync actions; None is last (3), so default(SyncActionType) is Add, not None.
 */
namespace Repository.Domain.Model.Interfaces
{
	public enum SyncActionType
	{
		Add,
		Update,
		Delete,
		None
	}
}
