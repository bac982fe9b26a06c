/*
 * Holds a node's command-line settings, each a NodeConfigValue whose default is set by assigning a
 * plain value through an implicit conversion.
 */
namespace Repository.Core
{
  using System;

  using Garvovex.Sense.Common.Configuration;

  using global::Repository.Domain.Logging;

  public class NodeConfigCommandLine : INodeConfigBase
  {
    public NodeConfigValue<bool> IsCentral { get; } = false;

    public NodeConfigValue<bool> RecordCommunication { get; } = false;

    public NodeConfigValue<bool> EnableApiLogContext { get; } = false;

    public NodeConfigValue<NodeConfigList<TraceLogFacility>> ActiveTraceLogFacilities { get; } = new NodeConfigList<TraceLogFacility>();

    /// <summary>
    /// Empty by default, so NodeConfig reports no test mode as active.
    /// </summary>
    public NodeConfigValue<NodeConfigList<TestMode>> ActiveTestModes { get; } = new NodeConfigList<TestMode>();

    public NodeConfigValue<bool> RunAsStandalone { get; } = false;

    public NodeConfigValue<bool> CreateDatabases { get; } = false;

    public NodeConfigValue<bool> MakeCurrentUserRootAdmin { get; } = false;

    public NodeConfigValue<bool> CreateHostFileIfMissing { get; } = false;

    /// <summary>
    /// The query cache and dual-mode networking default to on, unlike the other flags here.
    /// </summary>
    public NodeConfigValue<bool> EnableEntityFrameworkQueryCache { get; } = true;

    public NodeConfigValue<bool> EnableRestoreHostname { get; } = false;

    public NodeConfigValue<bool> RuleEngineNoAccessControl { get; } = false;

    public NodeConfigValue<Guid> RuleEngineCacheLastRule { get; } = default(Guid);

    public NodeConfigValue<bool> RuleEngineAllowUpdateReadOnlyRule { get; } = false;

    public NodeConfigValue<bool> InternetProtocolDualMode { get; } = true;

    public NodeConfigValue<string> WebRootPath { get; } = string.Empty;

    /// <summary>
    /// With None, NodeConfig.IsBootstrapMode is false and IsCentral then depends only on
    /// SingleNodeOnly.
    /// </summary>
    public NodeConfigValue<BootstrapMode> Bootstrap { get; } = BootstrapMode.None;

    /// <summary>
    /// Combined with the app-config setting of the same name in NodeConfig.SingleNodeOnly.
    /// </summary>
    public NodeConfigValue<bool> SingleNodeOnly { get; } = false;

    public NodeConfigValue<bool> InMemTestMode { get; } = false;

    public NodeConfigValue<string> CustomConnectorsFolder { get; } = string.Empty;

    public NodeConfigValue<string> LogCollectionSetup { get; } = string.Empty;
  }
}
