namespace Honeywell.SLATE.Niagara.ModuleConfig.Annotations
{
    using System;

    /// <summary>
    ///     Indicates that values of the marked type should be compared with Equals rather than the equality operators.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
    public sealed class CannotApplyEqualityOperatorAttribute : Attribute
    {
    }
}
