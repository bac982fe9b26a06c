/*
 * Security levels Open (0), Normal (1), Closed (2), then LINK (3).
 */
namespace Repository.Domain.Model
{
	public enum StaticContentSecurityTypeEnum
	{
		Open   = 0,
		Normal = 1,
		Closed = 2,
        LINK = 3
    }
}
