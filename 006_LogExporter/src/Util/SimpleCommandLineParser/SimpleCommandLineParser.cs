/*
 * Holds the registered commands and options and turns an argument list into a ParsedCommandLine.
 * Parse drains the arguments as a queue. Each fragment is classified as a long option, a short
 * option or a command, and option parsing may pull further fragments from the same queue as
 * values. The same registrations also produce a help text. Parsed values are written into the
 * registered Parameter objects, so a later Parse that sees the same option overwrites them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LogExporter.Util.SimpleCommandLineParser
{
    class SimpleCommandLineParser
    {
        private readonly List<Command> _commands = new List<Command>();
        private readonly List<Parameter> _parameters = new List<Parameter>();

        #region Properties
        public List<Command> Commands
        {
            get { return this._commands; }
        }

        public List<Parameter> Parameters
        {
            get { return this._parameters; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Commands are not checked for duplicate text; when two share a text, ParseCommand matches
        /// the one added first.
        /// </summary>
        public void AddCommand(Command command)
        {
            if (command == null)
                throw new ArgumentNullException("command", "command is null.");

            Commands.Add(command);
        }

        public void AddParameter(Parameter parameter)
        {
            if (parameter == null)
                throw new ArgumentNullException("parameter", "parameter is null.");

            // The long and short forms are checked separately, so an option is rejected if either
            // form collides with an existing one; string comparison here is ordinal and
            // case-sensitive.
            if (Parameters.Any(p => p.LongText == parameter.LongText))
                throw new ArgumentException(string.Format("Parser already contains a parameter with long text '{0}'.", parameter.LongText));

            if (Parameters.Any(p => p.ShortText == parameter.ShortText))
                throw new ArgumentException(string.Format("Parser already contains a parameter with short text '{0}'.", parameter.ShortText));

            Parameters.Add(parameter);
        }

        public string GetDocumentation()
        {
            StringBuilder result = new StringBuilder();

            result.AppendLine("Commands:");
            foreach (Command command in Commands)
            {
                // Names are padded to 20 characters so the help texts line up in one column; a
                // longer name pushes its text further to the right.
                result.AppendFormat("  {0}  {1}" + Environment.NewLine, command.Text.PadRight(20), command.Documentation);
            }

            result.AppendLine("");

            result.AppendLine("Parameters:");
            foreach (Parameter parameter in Parameters)
            {
                // Parameter.Documentation is typed as object and is formatted through its
                // ToString; the short form is padded to 3 characters.
                result.AppendFormat("--{0}  -{1}  {2}" + Environment.NewLine, parameter.LongText.PadRight(20), parameter.ShortText.PadRight(3), parameter.Documentation);
            }

            return result.ToString();
        }

        public ParsedCommandLine Parse(IEnumerable<string> args)
        {
            ParsedCommandLine result = new ParsedCommandLine();

            Queue<string> queue = new Queue<string>(args);
            while (queue.Any())
            {
                string fragment = queue.Dequeue();
                // The double-dash test must come first, because every '--' fragment also starts
                // with '-'. For example '--from' looks up the long text 'from', while '-f' looks
                // up the short text 'f'.
                if (fragment.StartsWith("--"))
                {
                    ParseLongParameter(fragment.Substring(2), queue, result);
                }
                else if (fragment.StartsWith("-"))
                {
                    ParseShortParameter(fragment.Substring(1), queue, result);
                }
                else
                {
                    // Any fragment without a leading dash is treated as a command name, so a value
                    // that no option consumed ends up here and fails as an unknown command.
                    ParseCommand(fragment, result);
                }
            }

            return result;
        }
        #endregion

        #region Helpers
        private void CheckRules(ParsedCommandLine cmdLine)
        {

            if (cmdLine.Command == null)
            {
                throw new CommandLineException("Command is missing.");
            }

            if (cmdLine.Command.RequiredParameters == null)
                return;

            if (cmdLine.Command.RequiredParameters.Except(cmdLine.Parameters).Any())
            {
                // Missing parameters
                throw new CommandLineException(
                    string.Format("Command '{0}' requires the parameters {1}.",
                    cmdLine.Command.Text,
                    string.Join(", ", cmdLine.Command.RequiredParameters.Select(p => p.LongText))));
            }
        }

        private void ParseCommand(string fragment, ParsedCommandLine result)
        {
            Command command = Commands.FirstOrDefault(c => c.Text == fragment);
            if (command == null)
            {
                throw new CommandLineException(
                    string.Format("Unknown command '{0}'.", fragment),
                    fragment);
            }

            // The unknown-command check runs first, so a second fragment that is not a registered
            // command is reported as unknown, not as a duplicate.
            if (result.Command != null)
            {
                throw new CommandLineException(
                    string.Format("Another command '{0}' is already specified.", fragment),
                    fragment);
            }

            result.Command = command;
        }

        private void ParseLongParameter(string fragment, Queue<string> fragments, ParsedCommandLine result)
        {
            Parameter parameter = Parameters.FirstOrDefault(p => p.LongText == fragment);
            if (parameter == null)
            {
                throw new CommandLineException(
                    string.Format("Unknown parameter '{0}'.", fragment),
                    fragment);
            }
            ParseParameter(parameter, fragment, fragments, result);
        }

        private void ParseParameter(Parameter parameter, string fragment, Queue<string> fragments, ParsedCommandLine result)
        {
            // Contains uses Parameter's default reference equality, so an option given once in
            // long form and once in short form is also caught. The check runs before Parse, so the
            // first value is not overwritten.
            if (result.Parameters.Contains(parameter))
            {
                throw new CommandLineException(
                        string.Format("Parameter '{0}'/'{1}' is specified twice.",
                        parameter.LongText,
                        parameter.ShortText),
                        fragment);
            }

            // Parse may dequeue the option's value from the shared queue, which keeps that value
            // from reaching the command branch of the Parse loop.
            parameter.Parse(fragments);
            result.Parameters.Add(parameter);
        }

        private void ParseShortParameter(string fragment, Queue<string> fragments, ParsedCommandLine result)
        {
            // Short forms are matched exactly, so bundled flags such as '-ab' are looked up as the
            // single short text 'ab'.
            Parameter parameter = Parameters.FirstOrDefault(p => p.ShortText == fragment);
            if (parameter == null)
            {
                throw new CommandLineException(
                    string.Format("Unknown parameter '{0}'.", fragment),
                    fragment);
            }
            ParseParameter(parameter, fragment, fragments, result);
        }
        #endregion
    }
}
