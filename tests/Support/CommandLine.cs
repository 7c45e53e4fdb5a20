using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Tests.Support
{
    /// <summary>
    /// The older programs read the process's command line in their main form's constructor, the Common library when it
    /// loads a device; in the test host it holds the host's own arguments. This runs such code as a start with the
    /// given arguments (or none) does, through Mono's runtime.
    /// </summary>
    public static class CommandLine
    {
        [DllImport("__Internal")]
        private static extern int mono_runtime_set_main_args(int argc, string[] argv);

        public static T WithoutArguments<T>(Func<T> create)
        {
            return WithArguments(create);
        }

        /// <summary>
        /// Runs the code with the process's command line as a start with these arguments gives it.
        /// </summary>
        public static T WithArguments<T>(Func<T> create, params string[] arguments)
        {
            string[] hostArguments = Environment.GetCommandLineArgs();
            string[] main = new[] { typeof(T).Assembly.Location }.Concat(arguments).ToArray();
            mono_runtime_set_main_args(main.Length, main);
            try
            {
                return create();
            }
            finally
            {
                mono_runtime_set_main_args(hostArguments.Length, hostArguments);
            }
        }
    }
}
