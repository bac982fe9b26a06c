// Stand-in for the maker's Garvovex.Sense.Logging.Configuration engine log pipe protocol markers: the first byte of a
// log package (its protocol version) and the header-mode byte (per column values or one message string).
namespace Garvovex.Sense.Logging.Configuration
{
    public enum ProtocolEnum : byte
    {
        Log_v1 = 1
    }

    public enum HeaderMode : byte
    {
        NoHeader = 0,
        Header = 1
    }
}
