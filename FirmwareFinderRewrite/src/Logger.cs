/*
 * Writes tagged log lines to the console. The error level also appends its line to a file when the
 * error_logging setting is on. A failed file write is swallowed so that logging never throws back
 * into the search threads.
 */
using FirmwareFinderRewrite.Properties;
using System;
using System.IO;

namespace FirmwareFinderRewrite
{
    public static class Logger
    {
        public const string I_FORMAT = "I :: {0} ::";
        public const string E_FORMAT = "E :: {0} ::";
        public const string D_FORMAT = "D :: {0} ::";

        public static void i(string val) 
        {
            Console.WriteLine(string.Format(I_FORMAT, val));
        }
        public static void e(string val) 
        {
            Console.WriteLine(string.Format(E_FORMAT, val));
            if (Settings.Default.error_logging)
            {
                try
                {
                    // No newline is added, so consecutive error entries are written one after
                    // another on the same line.
                    File.AppendAllText(FFConsts.ERROR_LOGGER_FILE_PATH, string.Format(E_FORMAT, val));
                }
                catch (Exception) { }
            }
        }
        public static void d(string val)
        {
            Console.WriteLine(string.Format(D_FORMAT, val));
        }
    }
}
