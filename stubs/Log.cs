// Stand-in for the maker's logger (Sellerix.Logger), which no registry serves: writes each
// formatted line to standard error.
using System;

namespace Sellerix.Logger
{
    public static class Log
    {
        public static void Error(string format, params object[] args)
        {
            Console.Error.WriteLine(format, args);
        }
    }
}
