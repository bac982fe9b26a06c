/*
 * Defines the Down step of an Entity Framework code-first migration, which the migration runner
 * executes when this migration is reverted. Down works in four phases in a fixed order. It creates
 * twenty-three tables with their primary keys, adds forty indexes, adds nineteen foreign keys, and
 * finally renames one existing table. The foreign keys must come after every CreateTable, because
 * each key needs both its dependent and its principal table to exist. The keys into dbo.Users and
 * dbo.Apps assume those two tables are already in the database.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed partial class CleanupForContentServiceMigration : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Each call below only records an operation. Entity Framework turns the recorded list into
        /// SQL and runs it in call order, so moving an AddForeignKey above the CreateTable of
        /// either of its tables would make the generated script fail. No rows are inserted
        /// anywhere, so every recreated table starts empty.
        /// </summary>
        public override void Down()
        {
            // Join table pairing users with recent-app entries, keyed by the pair
            // (UserRecentApp_ID, User_ID). The pair (A, U) can appear only once, while A with
            // another user U2 is a separate row. Neither column has a default, so both Guids must
            // be supplied on insert. The cascading foreign keys added at the end remove a pair
            // when either side is deleted.
            CreateTable(
                "dbo.UserRecentAppUsers",
                c => new
                    {
                        UserRecentApp_ID = c.Guid(nullable: false),
                        User_ID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.UserRecentApp_ID, t.User_ID });
            
            // Same shape as the recent-app join table, but for following-app entries. Its
            // composite key allows each (UserFollowingApp_ID, User_ID) pair only once, and both
            // columns are required.
            CreateTable(
                "dbo.UserFollowingAppUsers",
                c => new
                    {
                        UserFollowingApp_ID = c.Guid(nullable: false),
                        User_ID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.UserFollowingApp_ID, t.User_ID });
            
            // Template table keyed by a caller-supplied Guid ID, since no identity or default
            // value is declared. Name is required, the two Clsid strings are optional and capped
            // at 255 characters, and LdapJobType has no maxLength. As in every template table
            // here, DeletedDate is non-nullable, so each row needs a date there even while Deleted
            // is false.
            CreateTable(
                "dbo.UserDirectoryTemplates",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        IsPredefined = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        Name = c.String(nullable: false),
                        ConnectorClsid = c.String(maxLength: 255),
                        JobsClsid = c.String(maxLength: 255),
                        LdapJobType = c.String(),
                        Deleted = c.Boolean(nullable: false),
                        SchemaVersion = c.Int(nullable: false),
                        SchemaCreatedDate = c.DateTime(nullable: false),
                        SchemaModifiedDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            // Unlike the service settings tables, this one links to its template through a
            // separate nullable UserDirectoryTemplate_ID column instead of sharing its ID. Several
            // settings rows may therefore point at one UserDirectoryTemplates row, and a row with
            // NULL there has no template. CreatedBy, ModifiedBy and DeletedBy are optional here,
            // each up to 255 characters, whereas most other tables make them required with no
            // length cap.
            CreateTable(
                "dbo.UserDirectorySettingsTemplates",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        IsPredefined = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        UserDirectoryTemplate_ID = c.Guid(),
                        CreatedBy = c.String(maxLength: 255),
                        ModifiedBy = c.String(maxLength: 255),
                        DeletedBy = c.String(maxLength: 255),
                        Deleted = c.Boolean(nullable: false),
                        SchemaVersion = c.Int(nullable: false),
                        SchemaCreatedDate = c.DateTime(nullable: false),
                        SchemaModifiedDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.ID);

            // Scheduler log verbosity settings. Its ID doubles as a foreign key to
            // SchedulerServiceSettingsTemplates.ID, added near the end, which makes this the third
            // level of the scheduler chain. The three verbosity levels are required ints with no
            // range check in the schema, and the three audit strings are required.
            CreateTable(
                "dbo.SchedulerServiceSettingsLogVerbosityTemplates",
                c => new
                {
                    ID = c.Guid(nullable: false),
                    Enabled = c.Boolean(nullable: false),
                    CreatedDate = c.DateTime(nullable: false),
                    ModifiedDate = c.DateTime(nullable: false),
                    DeletedDate = c.DateTime(nullable: false),
                    CreatedBy = c.String(nullable: false),
                    ModifiedBy = c.String(nullable: false),
                    DeletedBy = c.String(nullable: false),
                    Deleted = c.Boolean(nullable: false),
                    QIXPerformanceLogVerbosity = c.Int(nullable: false),
                    SchedulerLogVerbosity = c.Int(nullable: false),
                    CustomSchedulerActionLogVerbosity = c.Int(nullable: false),
                    SchemaVersion = c.Int(nullable: false),
                    SchemaCreatedDate = c.DateTime(nullable: false),
                    SchemaModifiedDate = c.DateTime(nullable: false),
                })
                .PrimaryKey(t => t.ID);

            // Shares its ID with SchedulerServiceTemplates, so the pair forms a one-to-one link. A
            // settings row with ID X can only be inserted once SchedulerServiceTemplates holds a
            // row with ID X. LogPath and the three connection counts are required with no default,
            // so an insert has to give each a value.
            CreateTable(
                "dbo.SchedulerServiceSettingsTemplates",
                c => new
                {
                    ID = c.Guid(nullable: false),
                    IsPredefined = c.Boolean(nullable: false),
                    CreatedDate = c.DateTime(nullable: false),
                    ModifiedDate = c.DateTime(nullable: false),
                    DeletedDate = c.DateTime(nullable: false),
                    LogPath = c.String(nullable: false),
                    StandardConnectionsCount = c.Int(nullable: false),
                    SecureConnectionsCount = c.Int(nullable: false),
                    PrintConnectionsCount = c.Int(nullable: false),
                    Deleted = c.Boolean(nullable: false),
                    SchemaVersion = c.Int(nullable: false),
                    SchemaCreatedDate = c.DateTime(nullable: false),
                    SchemaModifiedDate = c.DateTime(nullable: false),
                })
                .PrimaryKey(t => t.ID);

            // Root of the scheduler chain: SchedulerServiceTemplates, then
            // SchedulerServiceSettingsTemplates, then
            // SchedulerServiceSettingsLogVerbosityTemplates, all keyed by the same ID. Because no
            // key on this chain cascades, a row here cannot be deleted while a settings row with
            // its ID still exists.
            CreateTable(
                "dbo.SchedulerServiceTemplates",
                c => new
                {
                    ID = c.Guid(nullable: false),
                    IsPredefined = c.Boolean(nullable: false),
                    CreatedDate = c.DateTime(nullable: false),
                    ModifiedDate = c.DateTime(nullable: false),
                    DeletedDate = c.DateTime(nullable: false),
                    Name = c.String(nullable: false),
                    Deleted = c.Boolean(nullable: false),
                    SchemaVersion = c.Int(nullable: false),
                    SchemaCreatedDate = c.DateTime(nullable: false),
                    SchemaModifiedDate = c.DateTime(nullable: false),
                })
                .PrimaryKey(t => t.ID);

            // Repository synchronization settings, a child of RepositoryServiceSettingsTemplates
            // by shared ID. The minimum, default and maximum page sizes are three independent
            // required ints. The schema does not check that minimum is at most default, or that
            // default is at most maximum. SynchronizationMode is a required string with no
            // maxLength.
            CreateTable(
                "dbo.RepositoryServiceSettingsSynchronizationTemplates",
                c => new
                {
                    ID = c.Guid(nullable: false),
                    Enabled = c.Boolean(nullable: false),
                    CreatedDate = c.DateTime(nullable: false),
                    ModifiedDate = c.DateTime(nullable: false),
                    DeletedDate = c.DateTime(nullable: false),
                    SynchronizationMode = c.String(nullable: false),
                    MinimumPageSize = c.Int(nullable: false),
                    DefaultPageSize = c.Int(nullable: false),
                    MaximumPageSize = c.Int(nullable: false),
                    XrmCompensatingActionMode = c.Int(nullable: false),
                    BroadcastMessageEventBufferMaxSize = c.Int(nullable: false),
                    BroadcastMessageEventLifetimeInSeconds = c.Int(nullable: false),
                    BroadcastMessageEventSenderCleanupIntervalInSeconds = c.Int(nullable: false),
                    Deleted = c.Boolean(nullable: false),
                    SchemaVersion = c.Int(nullable: false),
                    SchemaCreatedDate = c.DateTime(nullable: false),
                    SchemaModifiedDate = c.DateTime(nullable: false),
                })
                .PrimaryKey(t => t.ID);

            // Repository log verbosity settings, a second child of
            // RepositoryServiceSettingsTemplates through the same shared ID, so one settings row
            // can have at most one row here. All six verbosity levels and the three audit strings
            // are required.
            CreateTable(
                "dbo.RepositoryServiceSettingsLogVerbosityTemplates",
                c => new
                {
                    ID = c.Guid(nullable: false),
                    Enabled = c.Boolean(nullable: false),
                    CreatedDate = c.DateTime(nullable: false),
                    ModifiedDate = c.DateTime(nullable: false),
                    DeletedDate = c.DateTime(nullable: false),
                    CreatedBy = c.String(nullable: false),
                    ModifiedBy = c.String(nullable: false),
                    DeletedBy = c.String(nullable: false),
                    Deleted = c.Boolean(nullable: false),
                    XrmLogVerbosity = c.Int(nullable: false),
                    RepositoryLogVerbosity = c.Int(nullable: false),
                    RepositoryRestLogVerbosity = c.Int(nullable: false),
                    RepositoryDataBaseLogVerbosity = c.Int(nullable: false),
                    CustomSchedulerActionLogVerbosity = c.Int(nullable: false),
                    PostgreSQLLogVerbosity = c.Int(nullable: false),
                    SchemaVersion = c.Int(nullable: false),
                    SchemaCreatedDate = c.DateTime(nullable: false),
                    SchemaModifiedDate = c.DateTime(nullable: false),
                })
                .PrimaryKey(t => t.ID);

            // Third child of RepositoryServiceSettingsTemplates by shared ID. FilePath is required
            // and FilePassword optional, both capped at 500 characters, so longer values do not
            // fit and the insert fails. This table is separate from
            // dbo.RepositoryServiceSettingsExternalCerts, which is renamed at the end of Down.
            CreateTable(
                "dbo.RepositoryServiceSettingsExternalCertificateTemplates",
                c => new
                {
                    ID = c.Guid(nullable: false),
                    Enabled = c.Boolean(nullable: false),
                    CreatedDate = c.DateTime(nullable: false),
                    ModifiedDate = c.DateTime(nullable: false),
                    DeletedDate = c.DateTime(nullable: false),
                    FilePath = c.String(nullable: false, maxLength: 500),
                    FilePassword = c.String(maxLength: 500),
                    Deleted = c.Boolean(nullable: false),
                    SchemaVersion = c.Int(nullable: false),
                    SchemaCreatedDate = c.DateTime(nullable: false),
                    SchemaModifiedDate = c.DateTime(nullable: false),
                })
                .PrimaryKey(t => t.ID);

            // Fourth child of RepositoryServiceSettingsTemplates by shared ID. The page size and
            // the two periods are required ints, with the periods in milliseconds. The longest
            // period that fits is int.MaxValue, 2,147,483,647 ms, about 24.8 days.
            CreateTable(
                "dbo.RepositoryServiceSettingsCleaningAgentTemplates",
                c => new
                {
                    ID = c.Guid(nullable: false),
                    Enabled = c.Boolean(nullable: false),
                    CreatedDate = c.DateTime(nullable: false),
                    ModifiedDate = c.DateTime(nullable: false),
                    DeletedDate = c.DateTime(nullable: false),
                    CleaningAgentRequestsPageSize = c.Int(nullable: false),
                    CleaningAgentRequestsQueuePollingPeriodMilliseconds = c.Int(nullable: false),
                    CleaningAgentRequestsExecutionPeriodMilliseconds = c.Int(nullable: false),
                    Deleted = c.Boolean(nullable: false),
                    SchemaVersion = c.Int(nullable: false),
                    SchemaCreatedDate = c.DateTime(nullable: false),
                    SchemaModifiedDate = c.DateTime(nullable: false),
                })
                .PrimaryKey(t => t.ID);
            
            // Middle of the repository chain. Its ID references RepositoryServiceTemplates.ID,
            // while four tables (synchronization, log verbosity, external certificate and cleaning
            // agent) reference its own ID. Inserts must therefore go from the top down and deletes
            // from the bottom up.
            CreateTable(
                "dbo.RepositoryServiceSettingsTemplates",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Enabled = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        CreatedBy = c.String(nullable: false),
                        ModifiedBy = c.String(nullable: false),
                        DeletedBy = c.String(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        SchemaVersion = c.Int(nullable: false),
                        SchemaCreatedDate = c.DateTime(nullable: false),
                        SchemaModifiedDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            // Root of the repository chain, holding the required Name and the IsPredefined flag.
            // It is referenced only through RepositoryServiceSettingsTemplates and carries no
            // foreign key of its own.
            CreateTable(
                "dbo.RepositoryServiceTemplates",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        IsPredefined = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        Name = c.String(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        SchemaVersion = c.Int(nullable: false),
                        SchemaCreatedDate = c.DateTime(nullable: false),
                        SchemaModifiedDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            // Proxy log verbosity settings. The key added later ties its ID to
            // ProxyServiceSettingsTemplates.ID, making this the third level of the proxy chain.
            // Its six verbosity levels are required ints.
            CreateTable(
                "dbo.ProxyServiceSettingsLogVerbosityTemplates",
                c => new
                {
                    ID = c.Guid(nullable: false),
                    Enabled = c.Boolean(nullable: false),
                    CreatedDate = c.DateTime(nullable: false),
                    ModifiedDate = c.DateTime(nullable: false),
                    DeletedDate = c.DateTime(nullable: false),
                    CreatedBy = c.String(nullable: false),
                    ModifiedBy = c.String(nullable: false),
                    DeletedBy = c.String(nullable: false),
                    Deleted = c.Boolean(nullable: false),
                    QixWebsocketLogVerbosity = c.Int(nullable: false),
                    ProxyLogVerbosity = c.Int(nullable: false),
                    CustomSchedulerActionLogVerbosity = c.Int(nullable: false),
                    AuthenticationLogVerbosity = c.Int(nullable: false),
                    RestWebsocketStreamLogVerbosity = c.Int(nullable: false),
                    RestWebsocketResponseLogVerbosity = c.Int(nullable: false),
                    SchemaVersion = c.Int(nullable: false),
                    SchemaCreatedDate = c.DateTime(nullable: false),
                    SchemaModifiedDate = c.DateTime(nullable: false),
                })
                .PrimaryKey(t => t.ID);
            
            // Proxy settings, the second level of the proxy chain by shared ID with
            // ProxyServiceTemplates. Every column is required except
            // LastCheckForWindowsUpdatesTimestamp, which may hold NULL. Timeouts and intervals are
            // plain ints whose unit is given by the column-name suffix, so a value in milliseconds
            // tops out near 24.8 days.
            CreateTable(
                "dbo.ProxyServiceSettingsTemplates",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Enabled = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        StandardListenPort = c.Int(nullable: false),
                        SecureListenPort = c.Int(nullable: false),
                        ServerReconnectInterval = c.Int(nullable: false),
                        WebSocketPairingTimeoutInSeconds = c.Int(nullable: false),
                        CSRFKeyPollIntervalInSeconds = c.Int(nullable: false),
                        CSRFKeyPollExpiresInSeconds = c.Int(nullable: false),
                        DisconnectResourcesRangeInMilliseconds = c.Int(nullable: false),
                        AndroidClientConnectionDelayInMilliseconds = c.Int(nullable: false),
                        DefaultClientConnectionDelayInMilliseconds = c.Int(nullable: false),
                        ServerTestConnectionTimeoutInMilliseconds = c.Int(nullable: false),
                        ServerRpcCallTimeoutInMilliseconds = c.Int(nullable: false),
                        ClientCheckSchemaUpdateTimeoutInMilliseconds = c.Int(nullable: false),
                        ClientConnectionWatchdogTimeoutInMilliseconds = c.Int(nullable: false),
                        RestWebsocketsTryRoutingRetryIntervalInSeconds = c.Int(nullable: false),
                        RestWebsocketsSubscribeUserPrivilegesRetryIntervalInSeconds = c.Int(nullable: false),
                        RestWebsocketsSubscribeUserPrivilegesTimeoutInSeconds = c.Int(nullable: false),
                        CheckForWindowsUpdateEnabled = c.Boolean(nullable: false),
                        CheckForWindowsUpdatesIntervalInDays = c.Int(nullable: false),
                        LastCheckForWindowsUpdatesTimestamp = c.DateTime(),
                        HeartbeatPeriodInSeconds = c.Int(nullable: false),
                        CheckDotNetFrameworkInstalled = c.Boolean(nullable: false),
                        SubscriberClosingDeviceTimeoutInSeconds = c.Int(nullable: false),
                        AllowHttpForNonAuthenticatedRequests = c.Boolean(nullable: false),
                        IIdentityPoolMaxCapacity = c.Int(nullable: false),
                        WebsocketsMsgFromBackendToClientMaxSizeMiB = c.Int(nullable: false),
                        WebsocketsMsgFromClientToBackendMaxSizeMiB = c.Int(nullable: false),
                        ListenOnlyOnSecureListenPort = c.Boolean(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        SchemaVersion = c.Int(nullable: false),
                        SchemaCreatedDate = c.DateTime(nullable: false),
                        SchemaModifiedDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            // Root of the proxy chain. ProxyServiceSettingsTemplates references its ID, and
            // ProxyServiceSettingsLogVerbosityTemplates in turn references that table.
            CreateTable(
                "dbo.ProxyServiceTemplates",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        IsPredefined = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        Name = c.String(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        SchemaVersion = c.Int(nullable: false),
                        SchemaCreatedDate = c.DateTime(nullable: false),
                        SchemaModifiedDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            // Printing log verbosity settings, the third level of the printing chain, keyed by the
            // same ID as PrintingServiceSettingsTemplates. Both verbosity levels are required.
            CreateTable(
                "dbo.PrintingServiceSettingsLogVerbosityTemplates",
                c => new
                {
                    ID = c.Guid(nullable: false),
                    Enabled = c.Boolean(nullable: false),
                    CreatedDate = c.DateTime(nullable: false),
                    ModifiedDate = c.DateTime(nullable: false),
                    DeletedDate = c.DateTime(nullable: false),
                    CreatedBy = c.String(nullable: false),
                    ModifiedBy = c.String(nullable: false),
                    DeletedBy = c.String(nullable: false),
                    Deleted = c.Boolean(nullable: false),
                    PrintingLogVerbosity = c.Int(nullable: false),
                    CustomSchedulerActionLogVerbosity = c.Int(nullable: false),
                    SchemaVersion = c.Int(nullable: false),
                    SchemaCreatedDate = c.DateTime(nullable: false),
                    SchemaModifiedDate = c.DateTime(nullable: false),
                })
                .PrimaryKey(t => t.ID);
            
            // Printing settings sharing their ID with PrintingServiceTemplates. The two timing
            // columns use different units: a one-minute cleaning interval is stored as 60000,
            // while a one-minute lifetime is stored as 60.
            CreateTable(
                "dbo.PrintingServiceSettingsTemplates",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Enabled = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        CleaningIntervalInMilliseconds = c.Int(nullable: false),
                        LifeTimeInSeconds = c.Int(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        SchemaVersion = c.Int(nullable: false),
                        SchemaCreatedDate = c.DateTime(nullable: false),
                        SchemaModifiedDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            // Root of the printing chain. Its ID is referenced by
            // PrintingServiceSettingsTemplates, and through that table by the printing log
            // verbosity table.
            CreateTable(
                "dbo.PrintingServiceTemplates",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        IsPredefined = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        Name = c.String(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        SchemaVersion = c.Int(nullable: false),
                        SchemaCreatedDate = c.DateTime(nullable: false),
                        SchemaModifiedDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            // Engine settings sharing their ID with EngineServiceTemplates. Apart from the audit
            // fields, MaxEngineUnits and ResourceUtilizationReportingPeriodInMilliseconds, every
            // column is a nullable int, bool or string. An insert that omits them stores NULL, so
            // readers must handle NULL for each. No table created in Down references this one.
            CreateTable(
                "dbo.EngineServiceSettingsTemplates",
                c => new
                {
                    ID = c.Guid(nullable: false),
                    Enabled = c.Boolean(nullable: false),
                    CreatedDate = c.DateTime(nullable: false),
                    ModifiedDate = c.DateTime(nullable: false),
                    DeletedDate = c.DateTime(nullable: false),
                    CreatedBy = c.String(nullable: false),
                    ModifiedBy = c.String(nullable: false),
                    DeletedBy = c.String(nullable: false),
                    Deleted = c.Boolean(nullable: false),
                    EnableDataPrepServiceAccessPoint = c.Boolean(),
                    DataPrepServiceAddress = c.String(),
                    MaxEngineUnits = c.Int(nullable: false),
                    ResourceUtilizationReportingPeriodInMilliseconds = c.Int(nullable: false),
                    KillSnapshottingProcessEnabled = c.Boolean(),
                    NumberOfTolerablePeriodsWithDecliningMemoryConsumption = c.Int(),
                    NumberOfTolerablePeriodsWithRisingCpuConsumption = c.Int(),
                    CootingTimeInSeconds = c.Int(),
                    AverageReportsCountASecondThresholdForRejectingRequests = c.Int(),
                    FirstWarmingTimeStepInSeconds = c.Int(),
                    SecondWarmingTimeStepInSeconds = c.Int(),
                    WorkingSetPercentageThresholdForWarmingState = c.Int(),
                    WorkingSetPercentageThresholdForColdState = c.Int(),
                    CommitChargePercentageThresholdForWarmingState = c.Int(),
                    CommitChargePercentageThresholdForColdState = c.Int(),
                    CpuThresholdForWarmingState = c.Int(),
                    CpuThresholdForColdState = c.Int(),
                    NumberOfReloadingEnginesBatches = c.Int(),
                    ReloadingEnginesBatchSize = c.Int(),
                    RetryWaitingIntervalInSeconds = c.Int(),
                    RetryWaitingForAvailableEngineIntervalInSeconds = c.Int(),
                    ActiveSessionTimeoutInSeconds = c.Int(),
                    ShouldCloseEnginesForTimeoutedSessions = c.Boolean(),
                    SessionTerminationTimeoutInSeconds = c.Int(),
                    WaitBeforeShutdownInSeconds = c.Int(),
                    MemoryMonitoringEnabled = c.Boolean(),
                    MemoryMonitoringAccumulatedMaxHeapAllocationLimit = c.Int(),
                    MemoryMonitoringAccumulatedMaxHeapAllocationTimeFrameInSeconds = c.Int(),
                    MemoryMonitoringAppMaxHeapAllocationLimit = c.Int(),
                    MemoryMonitoringSessionMaxHeapAllocationLimit = c.Int(),
                    MemoryMonitoringProcessMaxHeapAllocationLimit = c.Int(),
                    MemoryMonitoringMinTimeSpanWithMemoryConsumptionOverLimitInSeconds = c.Int(),
                    ExecutionTimeMonitoringEnabled = c.Boolean(),
                    ExecutionTimeMonitoringAccumulatedMaxExecutionTimeLimit = c.Int(),
                    ExecutionTimeMonitoringAccumulatedMaxExecutionTimeTimeFrameInSeconds = c.Int(),
                    ExecutionTimeMonitoringMinTimeSpanWithMemoryConsumptionOverLimitInSeconds = c.Int(),
                    ExecutionTimeMonitoringMaxTimeRequestLimitInSeconds = c.Int(),
                    LowMemoryModelEnabledChunkedIO = c.Boolean(),
                    LowMemoryModelEnabled = c.Boolean(),
                    LowMemoryModelHardLimitInMiB = c.Int(),
                    LowMemoryModelHardLimitIntervalinSeconds = c.Int(),
                    LowMemoryModelSoftLimitIntervalInSeconds = c.Int(),
                    LowMemoryModelExtensionLimitInMiB = c.Int(),
                    LowMemoryModelExtensionLimitIntervalInSeconds = c.Int(),
                    SchemaVersion = c.Int(nullable: false),
                    SchemaCreatedDate = c.DateTime(nullable: false),
                    SchemaModifiedDate = c.DateTime(nullable: false),
                })
                .PrimaryKey(t => t.ID);
            
            // Root of the engine chain. Only EngineServiceSettingsTemplates references it, through
            // the shared ID key added near the end.
            CreateTable(
                "dbo.EngineServiceTemplates",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        IsPredefined = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        Name = c.String(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        SchemaVersion = c.Int(nullable: false),
                        SchemaCreatedDate = c.DateTime(nullable: false),
                        SchemaModifiedDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            // Recent-app entries. Each row points at exactly one dbo.Apps row through the required
            // RecentApp_ID. The users for an entry are listed in UserRecentAppUsers, so one entry
            // can be linked to several users. ModifiedDate_exact is the only nullable column.
            CreateTable(
                "dbo.UserRecentApps",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Blocked = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        CreatedBy = c.String(nullable: false),
                        ModifiedBy = c.String(nullable: false),
                        DeletedBy = c.String(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        RecentApp_ID = c.Guid(nullable: false),
                        ModifiedDate_exact = c.DateTime(),
                    })
                .PrimaryKey(t => t.ID);
            
            // Following-app entries, built like the recent-app table. FollowingApp_ID must name a
            // dbo.Apps row, users are linked through UserFollowingAppUsers, and NotificationDate
            // is the only nullable column.
            CreateTable(
                "dbo.UserFollowingApps",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Blocked = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        CreatedBy = c.String(nullable: false),
                        ModifiedBy = c.String(nullable: false),
                        DeletedBy = c.String(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        FollowingApp_ID = c.Guid(nullable: false),
                        NotificationDate = c.DateTime(),
                    })
                .PrimaryKey(t => t.ID);
            
            // Indexes start only after every table exists. Each join-table column gets its own
            // index, so lookups and cascading deletes from either side of the pair need not scan
            // the whole table.
            CreateIndex("dbo.UserRecentAppUsers", "User_ID");
            CreateIndex("dbo.UserRecentAppUsers", "UserRecentApp_ID");
            CreateIndex("dbo.UserFollowingAppUsers", "User_ID");
            CreateIndex("dbo.UserFollowingAppUsers", "UserFollowingApp_ID");
            // Every table with a Deleted column gets an index on it, which supports filtering rows
            // by that flag. The two join tables have no such column and no such index.
            CreateIndex("dbo.UserDirectoryTemplates", "Deleted");
            // This table is indexed on its UserDirectoryTemplate_ID foreign-key column rather than
            // on ID, because that column carries its link to UserDirectoryTemplates.
            CreateIndex("dbo.UserDirectorySettingsTemplates", "UserDirectoryTemplate_ID");
            CreateIndex("dbo.UserDirectorySettingsTemplates", "Deleted");
            CreateIndex("dbo.SchedulerServiceSettingsLogVerbosityTemplates", "Deleted");
            // A table whose ID is also a foreign key gets a separate index on ID alongside its
            // primary key. Root tables such as SchedulerServiceTemplates get only the Deleted
            // index, which gives twelve ID indexes matching the twelve ID-to-ID keys below.
            CreateIndex("dbo.SchedulerServiceSettingsLogVerbosityTemplates", "ID");
            CreateIndex("dbo.SchedulerServiceSettingsTemplates", "Deleted");
            CreateIndex("dbo.SchedulerServiceSettingsTemplates", "ID");
            CreateIndex("dbo.SchedulerServiceTemplates", "Deleted");
            CreateIndex("dbo.RepositoryServiceSettingsSynchronizationTemplates", "Deleted");
            CreateIndex("dbo.RepositoryServiceSettingsSynchronizationTemplates", "ID");
            CreateIndex("dbo.RepositoryServiceSettingsLogVerbosityTemplates", "Deleted");
            CreateIndex("dbo.RepositoryServiceSettingsLogVerbosityTemplates", "ID");
            CreateIndex("dbo.RepositoryServiceSettingsExternalCertificateTemplates", "Deleted");
            CreateIndex("dbo.RepositoryServiceSettingsExternalCertificateTemplates", "ID");
            CreateIndex("dbo.RepositoryServiceSettingsCleaningAgentTemplates", "Deleted");
            CreateIndex("dbo.RepositoryServiceSettingsCleaningAgentTemplates", "ID");
            CreateIndex("dbo.RepositoryServiceSettingsTemplates", "Deleted");
            CreateIndex("dbo.RepositoryServiceSettingsTemplates", "ID");
            CreateIndex("dbo.RepositoryServiceTemplates", "Deleted");
            CreateIndex("dbo.ProxyServiceSettingsLogVerbosityTemplates", "Deleted");
            CreateIndex("dbo.ProxyServiceSettingsLogVerbosityTemplates", "ID");
            CreateIndex("dbo.ProxyServiceSettingsTemplates", "Deleted");
            CreateIndex("dbo.ProxyServiceSettingsTemplates", "ID");
            CreateIndex("dbo.ProxyServiceTemplates", "Deleted");
            CreateIndex("dbo.PrintingServiceSettingsLogVerbosityTemplates", "Deleted");
            CreateIndex("dbo.PrintingServiceSettingsLogVerbosityTemplates", "ID");
            CreateIndex("dbo.PrintingServiceSettingsTemplates", "Deleted");
            CreateIndex("dbo.PrintingServiceSettingsTemplates", "ID");
            CreateIndex("dbo.PrintingServiceTemplates", "Deleted");
            CreateIndex("dbo.EngineServiceSettingsTemplates", "Deleted");
            CreateIndex("dbo.EngineServiceSettingsTemplates", "ID");
            CreateIndex("dbo.EngineServiceTemplates", "Deleted");
            // The app reference of each recent-app and following-app entry is indexed, backing the
            // keys to dbo.Apps added below.
            CreateIndex("dbo.UserRecentApps", "RecentApp_ID");
            CreateIndex("dbo.UserRecentApps", "Deleted");
            CreateIndex("dbo.UserFollowingApps", "FollowingApp_ID");
            CreateIndex("dbo.UserFollowingApps", "Deleted");
            // Foreign keys start here, after all tables and indexes exist. This is the only
            // many-to-one link among the template tables. A settings row with a NULL
            // UserDirectoryTemplate_ID passes the check. Without cascadeDelete, a template that
            // still has settings rows cannot be deleted.
            AddForeignKey("dbo.UserDirectorySettingsTemplates", "UserDirectoryTemplate_ID", "dbo.UserDirectoryTemplates", "ID");
            // Each ID-to-ID key from here through the engine key makes the child's primary key
            // also reference the parent's primary key, allowing at most one child per parent. For
            // example, a scheduler log verbosity row with ID X needs rows with ID X first in
            // SchedulerServiceTemplates and then in SchedulerServiceSettingsTemplates.
            AddForeignKey("dbo.SchedulerServiceSettingsTemplates", "ID", "dbo.SchedulerServiceTemplates", "ID");
            AddForeignKey("dbo.SchedulerServiceSettingsLogVerbosityTemplates", "ID", "dbo.SchedulerServiceSettingsTemplates", "ID");
            AddForeignKey("dbo.RepositoryServiceSettingsSynchronizationTemplates", "ID", "dbo.RepositoryServiceSettingsTemplates", "ID");
            // This key is added after the synchronization key that points at the same settings
            // table. The order among these AddForeignKey calls does not matter, since all tables
            // already exist and are empty, so each constraint is added independently.
            AddForeignKey("dbo.RepositoryServiceSettingsTemplates", "ID", "dbo.RepositoryServiceTemplates", "ID");
            AddForeignKey("dbo.RepositoryServiceSettingsLogVerbosityTemplates", "ID", "dbo.RepositoryServiceSettingsTemplates", "ID");
            AddForeignKey("dbo.RepositoryServiceSettingsExternalCertificateTemplates", "ID", "dbo.RepositoryServiceSettingsTemplates", "ID");
            AddForeignKey("dbo.RepositoryServiceSettingsCleaningAgentTemplates", "ID", "dbo.RepositoryServiceSettingsTemplates", "ID");
            AddForeignKey("dbo.ProxyServiceSettingsTemplates", "ID", "dbo.ProxyServiceTemplates", "ID");
            AddForeignKey("dbo.ProxyServiceSettingsLogVerbosityTemplates", "ID", "dbo.ProxyServiceSettingsTemplates", "ID");
            AddForeignKey("dbo.PrintingServiceSettingsTemplates", "ID", "dbo.PrintingServiceTemplates", "ID");
            AddForeignKey("dbo.PrintingServiceSettingsLogVerbosityTemplates", "ID", "dbo.PrintingServiceSettingsTemplates", "ID");
            AddForeignKey("dbo.EngineServiceSettingsTemplates", "ID", "dbo.EngineServiceTemplates", "ID");
            // Only the four join-table keys cascade. Deleting a user, or a recent or following app
            // entry, removes its join rows automatically. Every other key here has no cascade, so
            // the database refuses to delete a parent that a child row still references.
            AddForeignKey("dbo.UserRecentAppUsers", "User_ID", "dbo.Users", "ID", cascadeDelete: true);
            AddForeignKey("dbo.UserRecentAppUsers", "UserRecentApp_ID", "dbo.UserRecentApps", "ID", cascadeDelete: true);
            // These keys reference dbo.Apps, and the cascading ones reference dbo.Users. Down
            // creates neither table, so the rollback fails unless both exist with a Guid ID
            // column. An app still referenced by a recent or following entry cannot be deleted.
            AddForeignKey("dbo.UserRecentApps", "RecentApp_ID", "dbo.Apps", "ID");
            AddForeignKey("dbo.UserFollowingAppUsers", "User_ID", "dbo.Users", "ID", cascadeDelete: true);
            AddForeignKey("dbo.UserFollowingAppUsers", "UserFollowingApp_ID", "dbo.UserFollowingApps", "ID", cascadeDelete: true);
            AddForeignKey("dbo.UserFollowingApps", "FollowingApp_ID", "dbo.Apps", "ID");
            // Runs last and only renames, so the table keeps its dbo schema and its rows. The step
            // fails if dbo.RepositoryServiceSettingsExternalCerts does not exist, or if a table
            // named RepositoryServiceSettingsExternalCertificates already exists in dbo.
            RenameTable("dbo.RepositoryServiceSettingsExternalCerts", "RepositoryServiceSettingsExternalCertificates");
        }
    }
}
