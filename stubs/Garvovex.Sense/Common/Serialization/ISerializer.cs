// Stand-in for the maker's Garvovex.Sense.Common.Serialization.ISerializer: turns an exception's data object into
// the text of an error reply (BackendException.Serialize uses JSON when none is given).
namespace Garvovex.Sense.Common.Serialization
{
    public interface ISerializer
    {
        string Serialize(object value);
    }
}
