namespace Honeywell.SLATE.Common.DataTypesRegister
{
    /// <summary>
    /// A register category of a module (categoryName, categorySort); the registers of one module that name the same
    /// category share one instance.
    /// </summary>
    public class RegisterCategory
    {
        public RegisterCategory(string name, string sort)
        {
            Name = name;
            Sort = sort;
        }

        public string Name { get; }
        public string Sort { get; }

        /// <summary>
        /// The name as the configuration screens show it, without its "CAT_" prefix.
        /// </summary>
        public override string ToString()
        {
            return Name.StartsWith("CAT_") ? Name.Substring(4) : Name;
        }
    }
}
