/*
 * Numbers trace-log facilities from 0 upward; the trailing aliases reuse existing values, so each
 * alias equals its target and adds no new facility.
 */
namespace Repository.Domain.Logging
{
    public enum TraceLogFacility
    {
        WebSocketHandshake = 0,
        ChangeNotification,
        MessageQueue,
        ChangeMonitor,
        BackgroundWork,
        LicenseClient,
        LicenseMqConsumer,
        SameFacility,
        MqMessageMonitor,

        // Other names of the facilities above, same values.
        LicensesInternal = LicenseClient,
        Mq1 = LicenseMqConsumer,
        ModelChanges = ChangeNotification,
        PostgreSqlNotification = ChangeMonitor,
    }
}
