/*
 * Exception raised for invalid command-line input, optionally remembering the argument fragment
 * that caused it.
 */
using System;

namespace LogExporter.Util.SimpleCommandLineParser
{
    class CommandLineException : Exception
    {
        private string _fragment;

        public CommandLineException(string message, string fragment = null)
            : base(message)
        {
            _fragment = fragment;
        }
    }
}
