namespace Repository.Core.Resource
{
    /// <summary>
    /// Answers "/ssl/ping" with a non-empty text; a caller that gets one knows this node serves
    /// its API over https.
    /// </summary>
    internal class PingResource : IPingResource
    {
        public string Ping()
        {
            return "Ping successful.";
        }
    }
}
