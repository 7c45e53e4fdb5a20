namespace Honeywell.SLATE.Niagara.ModuleConfig.Annotations
{
    using System;

    /// <summary>
    ///     Indicates that the marked parameter is fully used while the method runs
    ///     and is not kept for later use.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class InstantHandleAttribute : Attribute
    {
    }
}
