namespace Honeywell.SLATE.NetworkVisibility
{
    /// <summary>
    /// The splash screen of the older Network Visibility program (SlateNetworkVisibility/fSplash.cs), linked into
    /// this one and named here under this program's namespace.
    /// </summary>
    public class fSplash : SlateNetworkVisibility.fSplash
    {
    }
}
