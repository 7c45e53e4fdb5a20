using System;
using System.Runtime.InteropServices;

namespace Tests.Support
{
    /// <summary>
    /// The older programs read the process's command line in their main form's constructor; in the test host it holds
    /// the host's own arguments. This builds a form as a start without arguments does, through Mono's runtime.
    /// </summary>
    public static class CommandLine
    {
        [DllImport("__Internal")]
        private static extern int mono_runtime_set_main_args(int argc, string[] argv);

        public static T WithoutArguments<T>(Func<T> create)
        {
            return WithArguments(create, typeof(T).Assembly.Location);
        }

        /// <summary>Runs the code with the process's command line set to these arguments (the program first).</summary>
        public static T WithArguments<T>(Func<T> create, params string[] arguments)
        {
            string[] hostArguments = Environment.GetCommandLineArgs();
            mono_runtime_set_main_args(arguments.Length, arguments);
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
