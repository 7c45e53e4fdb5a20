namespace Honeywell.SLATE.Common.Services
{
    /// <summary>
    /// How the texts of an archived module fit a module of the device: Good (Forward) when the archive's module
    /// version is the device module's or older, Warn (Backward) when it is newer, Bad (NotCompatible) when the versions
    /// cannot be compared.
    /// </summary>
    public enum ModuleCompatibility
    {
        Good,
        Warn,
        Bad,
        Forward = Good,
        Backward = Warn,
        NotCompatible = Bad
    }
}
