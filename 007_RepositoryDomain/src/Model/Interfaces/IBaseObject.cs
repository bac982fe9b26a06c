namespace Repository.Domain.Model.Interfaces
{
    /// <summary>
    /// Base of the model's entity interfaces (IAppComponent, IEvent, ...).
    /// </summary>
    public interface IBaseObject : IModelObject
    {
    }
}
