namespace OdbcWrapper
{
    /// <summary>
    /// Holds the obscured driver statements that Utils.GetResource decodes. Their text is not
    /// shipped here, so the members are empty and UnlockDriver executes nothing (its result is
    /// not checked).
    /// </summary>
    internal static class AuxResources
    {
        internal static string R64 { get; } = string.Empty;

        internal static string R86 { get; } = string.Empty;
    }
}
