namespace Honeywell.SLATE.Niagara.ModuleConfig.Annotations
{
    using System;

    /// <summary>
    ///     Indicates that implicit assertion is not null contract is defined for a member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
    public sealed class ImplicitNotNullAttribute : Attribute
    {
    }
}
