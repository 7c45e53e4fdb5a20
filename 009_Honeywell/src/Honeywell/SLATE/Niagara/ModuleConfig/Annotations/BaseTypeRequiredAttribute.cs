namespace Honeywell.SLATE.Niagara.ModuleConfig.Annotations
{
    using System;
    using JetBrains.Annotations;

    /// <summary>
    ///     Placed on an attribute class, indicates that types marked with that attribute
    ///     must derive from the given base type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    [BaseTypeRequired(typeof(Attribute))]
    public sealed class BaseTypeRequiredAttribute : Attribute
    {
        /// <summary>
        /// The base type is expected to be non-null; the constructor itself stores it without
        /// checking.
        /// </summary>
        public BaseTypeRequiredAttribute([NotNull] Type baseType)
        {
            BaseType = baseType;
        }

        /// <summary>
        /// Other attribute classes can carry this attribute several times, once per required base
        /// type.
        /// </summary>
        [NotNull]
        public Type BaseType { get; private set; }
    }
}
