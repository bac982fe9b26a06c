namespace Garvovex.Installer.Localization
{
    /// <summary>
    /// Severity of a prerequisite message.
    /// </summary>
    public enum MessageTypeEnum
    {
        Error
    }
}
