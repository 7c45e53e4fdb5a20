using System;

namespace Honeywell.SLATE.Common.Exceptions
{
    /// <summary>
    /// An error of the SLATE tools that is shown to the user as it is.
    /// </summary>
    public class SlateException : Exception
    {
        public SlateException(string message) : base(message)
        {
        }
    }
}
