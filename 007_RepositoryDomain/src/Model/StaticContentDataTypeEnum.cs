namespace Repository.Domain.Model
{
	public enum StaticContentDataTypeEnum
	{
		/// <summary>
		/// The explicit values fix the stored numbers.
		/// </summary>
		File       = 0,
		Directory  = 1,
		Zip        = 2,
		ClientRoute= 3
	}
}
