namespace Honeywell.SLATE.Common.Loggers
{
    /// <summary>
    /// Result of a device build step.
    /// </summary>
    public enum BuildResult
    {
        Success,
        Error
    }
}
