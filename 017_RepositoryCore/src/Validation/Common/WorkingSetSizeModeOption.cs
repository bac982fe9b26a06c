namespace Repository.Core.Validation.Common
{
    /// <summary>
    /// The engine's working set modes an engine service setting may hold (its int workingSetSizeMode,
    /// default 2: both the low and the high limit).
    /// </summary>
    public enum WorkingSetSizeModeOption
    {
        LowOnly = 0,
        High = 1,
        LowHigh = 2
    }
}
