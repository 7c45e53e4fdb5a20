namespace Honeywell.SLATE.Common.DataTypes
{
    /// <summary>
    /// The kinds of module that the designer programs treat apart.
    /// </summary>
    public enum ModuleTypes
    {
        Unknown,
        CommonTexts,
        Burner,
        Annunciator,
        Limit
    }
}
