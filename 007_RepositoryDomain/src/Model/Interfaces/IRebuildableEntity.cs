/*
 * Sets one single child or reference property, chosen by its name.
 */
namespace Repository.Domain.Model.Interfaces
{
    public interface IRebuildableEntity
    {
        void SetSingleChildOrRef(string propertyName, object singleChildOrRef);
    }
}
