namespace Repository.Core.Resource
{
    /// <summary>
    /// The kind of client asking for an access type ("client" query value of the request access
    /// type routes). Undefined when the client did not say.
    /// </summary>
    public enum SenseClientType
    {
        Undefined = 0,
        Windows,
        Core,
        ApiKey,
        BlackBerry,
        GarvovexSharePlugin
    }
}
