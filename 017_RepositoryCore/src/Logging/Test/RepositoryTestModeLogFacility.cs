namespace Repository.Core.Logging.Test
{
    /// <summary>
    /// The areas whose test mode log the test resource can switch on and off (TestModeLogger keeps
    /// one switch per member). They follow the service's trace log areas.
    /// </summary>
    public enum RepositoryTestModeLogFacility
    {
        WebSocketHandshake = 0,
        ChangeNotification,
        MessageQueue,
        ChangeMonitor,
        BackgroundWork,
        LicenseClient,
        LicenseMqConsumer
    }
}
