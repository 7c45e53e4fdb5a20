/*
 * Names two placements for an adorner: inside or outside.
 */
namespace Honeywell.SLATE.Common.WPF.AdornedControl
{
    public enum AdornerPlacement
    {
        Inside,
        Outside
    }
}
