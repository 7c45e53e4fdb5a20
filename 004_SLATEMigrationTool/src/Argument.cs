namespace SLATE_Migration_Tool
{
    /// <summary>
    /// This class is used to enclose each argument within quotations, and handles adding a backslash before the
    /// enclosing quotation for a path that ends in a backslash. This class will ignore empty arguments, and will combine
    /// multiple arguments into the same argument if Add is used multiple times.
    /// </summary>
    class Argument
    {
        public string Value { get; set; }

        public Argument()
        {
            this.Value = "";
        }

        public Argument(string argument)
        {
            this.Add(argument);
        }

        public Argument Add(string argument)
        {
            // Ignore empty arguments
            if (argument.Trim().Length == 0)
            {
                // Whitespace-only input is skipped too, so Value stays unchanged.
                return this;
            }

            // Value is still null when the one-argument constructor calls Add.
            if (this.Value == null)
            {
                this.Value = "";
            }

            // Format arguments with a space between them
            if (this.Value.Length > 0)
            {
                // A space goes only between arguments, never before the first.
                this.Value += " ";
            }

            // Arguments ending with \ can mess up the argument format, so append another to bypass it and add a \
            if (argument.EndsWith("\\"))
            {
                // Doubling keeps the closing quote from being escaped, since a backslash run
                // before a quote is halved. For example, C:\dir\ becomes "C:\dir\\", which parses
                // back to C:\dir\.
                argument += "\\";
            }

            this.Value = this.Value + "\"" + argument + "\"";
            return this;
        }
    }
}
