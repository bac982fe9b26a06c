namespace Repository.Core.Engine.Logging
{
    public interface INamedPipeServerStreamFactory
    {
        /// <summary>
        /// Creates a new <see cref="INamedPipeServerStreamWrapper" />.
        /// </summary>
        INamedPipeServerStreamWrapper Create();
    }
}
