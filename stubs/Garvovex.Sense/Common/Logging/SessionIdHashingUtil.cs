// Stand-in for the maker's session id hashing setting (SessionIdHashingUtil): the process-wide salt and whether
// session ids are written hashed, set once by the API service at start.
namespace Garvovex.Sense.Common.Logging
{
    public sealed class SessionIdHashingUtil
    {
        public static SessionIdHashingUtil Instance { get; } = new SessionIdHashingUtil();

        private SessionIdHashingUtil()
        {
        }

        public string HashSaltKey { get; private set; }

        public bool IsHashingEnabled { get; private set; }

        public void SetHashSaltKeyAndHashingFlag(string hashSaltKey, bool isHashingEnabled)
        {
            HashSaltKey = hashSaltKey;
            IsHashingEnabled = isHashingEnabled;
        }
    }
}
