/*
 * Collects the result of one parse: the single command that was named, if any, and the parameter
 * instances that appeared, in the order they were given.
 */
using System.Collections.Generic;

namespace LogExporter.Util.SimpleCommandLineParser
{
    class ParsedCommandLine
    {
        private List<Parameter> _parameters = new List<Parameter>();

        #region Properties
        public Command Command { get; set; }

        public List<Parameter> Parameters
        {
            get { return this._parameters; }
        }
        #endregion
    }
}
