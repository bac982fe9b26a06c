// Stand-in for the maker's connector SDK source connection contract (Garvovex.Connectors.Common.Source).
namespace Garvovex.Connectors.Common.Source
{
    /// <summary>
    /// One connection of the engine to the data source, opened from the engine's connect string.
    /// </summary>
    public interface ISourceConnection
    {
        void Connect(string connectString);
    }
}
