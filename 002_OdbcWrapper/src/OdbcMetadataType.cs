/*
 * Selects which metadata list to read, databases or schemas.
 */
namespace OdbcWrapper
{
	internal enum OdbcMetadataType
	{
		DatabaseList,
		SchemaList
	}
}
