namespace Honeywell.SLATE.Niagara.ModuleConfig.Annotations
{
    using System;

    /// <summary>
    ///     Indicates whether the marked element should be localized.
    /// </summary>
    /// <example>
    /// <code>
    ///     [LocalizationRequiredAttribute(true)]
    ///     public class Foo
    ///     {
    ///        private string str = "my string"; // Warning: Localizable string
    ///     }
    /// </code>
    /// </example>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class LocalizationRequiredAttribute : Attribute
    {
        /// <summary>
        /// Parameterless use means localization is required.
        /// </summary>
        public LocalizationRequiredAttribute()
            : this(true)
        {
        }

        /// <summary>
        ///     Initializes the new instance of the LocalizationRequiredAttribute class.
        /// </summary>
        /// <param name="required">true if a element should be localized; otherwise, false.</param>
        public LocalizationRequiredAttribute(bool required)
        {
            // Set only by the constructors; false marks an element as not needing localization.
            Required = required;
        }

        /// <summary>
        ///     Gets a value indicating whether a element should be localized.
        ///     true if a element should be localized; otherwise, false.
        /// </summary>
        public bool Required { get; private set; }
    }
}
