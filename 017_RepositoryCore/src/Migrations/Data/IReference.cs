namespace Repository.Core.Migrations.Data
{
    /// <summary>
    /// How a migrated column reaches the table it refers to: a single referring column
    /// (ISingleReference) or a mapping table (IMultiReference).
    /// </summary>
    public interface IReference
    {
    }
}
