namespace Repository.Domain.Model.Interfaces
{
    /// <summary>
    /// Marks every type of the entity model. ModelRegistry registers the model interfaces that
    /// derive from it, and ModelRelation follows relations from it.
    /// </summary>
    public interface IModelObject
    {
    }
}
