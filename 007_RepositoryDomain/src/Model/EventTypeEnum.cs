/*
 * Event kinds: Schema is 0 and the default, Composite is 1.
 */
namespace Repository.Domain.Model
{
    public enum EventTypeEnum
    {
        Schema,
        Composite
    }
}
