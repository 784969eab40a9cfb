/*
 * Describes one command word the parser accepts, with its help text and an optional list of
 * parameters it requires. The constructor rejects null text or documentation, while a null
 * parameter list stays null and means the command requires no parameters.
 */
using System;
using System.Collections.Generic;

namespace LogExporter.Util.SimpleCommandLineParser
{
    class Command
    {
        public Command(string text, string documentation, List<Parameter> requiredParameters = null)
        {
            if (text == null)
                throw new ArgumentNullException("text", "text is null.");

            if (documentation == null)
                throw new ArgumentNullException("documentation", "documentation is null.");

            Documentation = documentation;
            RequiredParameters = requiredParameters;
            Text = text;
        }

        #region Properties
        public string Documentation { get; private set; }
        public List<Parameter> RequiredParameters { get; private set; }
        public string Text { get; private set; }
        #endregion
    }
}
