namespace Honeywell.SLATE.Niagara.ModuleConfig.Annotations
{
    using System;

    /// <summary>
    ///     Indicates that the marked parameter receives the name of one of the caller's parameters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class InvokerParameterNameAttribute : Attribute
    {
    }
}
