/*
 * Data kinds 0 to 4; BLOB, Static, OTHER and TempContent all alias File (0).
 */
namespace Repository.Domain.Model
{
	public enum StaticContentDataTypeEnum
	{
		File       = 0,
		Directory  = 1,
		Zip        = 2,
		ClientRoute= 3,
        Data = 4,
        BLOB = File,
        Static = File,
        OTHER = File,
        TempContent = File
    }
}
