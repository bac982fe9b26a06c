namespace Garvovex.Installer.Localization
{
    /// <summary>
    /// What the UI did when it finished; carried by UiFinishedEventArgs.
    /// </summary>
    public enum UiFinishedActionEnum
    {
    }
}
