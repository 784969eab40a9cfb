/*
 * Tests a SimpleCommandLineParser set up with eight options: four that take a string value and
 * four boolean flags. xUnit builds a new class instance for each test case, and the constructor
 * builds a new parser for it, so parsed values never carry over from one case to the next. One
 * theory feeds every option in long form and then in short form and checks the values. A second
 * test checks which inputs are rejected and that the generated help text names every option.
 */
using LogExporter.Util.SimpleCommandLineParser;
using Xunit;

namespace LogExporter.Tests
{
    /// <summary>
    /// App.ParseCommandLine lives in the WPF App class, which Mono cannot load; these tests set the
    /// parser up with the same eight parameters and run it as App does.
    /// </summary>
    public class CommandLineTests
    {
        private readonly SimpleCommandLineParser _parser = new SimpleCommandLineParser();
        private readonly Parameter<string> _root = new Parameter<string>("root-dir", "r", "Path to root directory.");
        private readonly Parameter<string> _config = new Parameter<string>("config-file", "c", "Path to the configuration file.");
        private readonly Parameter<string> _fileList = new Parameter<string>("file-list", "l", "Path to text file containing paths to additional files to archive.");
        private readonly Parameter<string> _fileName = new Parameter<string>("file-name", "f", "File name for archive.");
        private readonly Parameter<bool> _recovery = new Parameter<bool>("recovery", "rc", "Enter recovery mode.");
        private readonly Parameter<bool> _silent = new Parameter<bool>("silent", "s", "Execute silently.");
        private readonly Parameter<bool> _onlyFileList = new Parameter<bool>("only-file-list", "o", "Use file list only and do not search for files in path.");
        private readonly Parameter<bool> _doNotShowZipFile = new Parameter<bool>("do-not-show-zip-file", "d", "Do not show zip file.");

        public CommandLineTests()
        {
            // Parse knows only the options added here; the --unknown and -x cases below show that
            // unregistered names throw.
            foreach (Parameter p in new Parameter[] { _root, _config, _fileList, _fileName, _recovery, _silent, _onlyFileList, _doNotShowZipFile })
                _parser.AddParameter(p);
        }

        [Theory]
        [InlineData("--root-dir", "--config-file", "--file-list", "--file-name", "--recovery", "--silent", "--only-file-list", "--do-not-show-zip-file")]
        [InlineData("-r", "-c", "-l", "-f", "-rc", "-s", "-o", "-d")]
        public void EveryOptionIsParsedInLongAndShortForm(string root, string config, string fileList, string fileName, string recovery, string silent, string onlyFileList, string doNotShow)
        {
            // String options take the next argument as their value and flags stand alone, so the
            // array alternates name and value for the first four options and ends with four bare
            // flags.
            _parser.Parse(new[] { root, "R", config, "C.config", fileList, "list.txt", fileName, "out.zip", recovery, silent, onlyFileList, doNotShow });

            Assert.Equal(new[] { "R", "C.config", "list.txt", "out.zip" }, new[] { _root.Value, _config.Value, _fileList.Value, _fileName.Value });
            Assert.True(_recovery.Value && _silent.Value && _onlyFileList.Value && _doNotShowZipFile.Value);
        }

        [Fact]
        public void BadOptionsThrowAndTheDocumentationListsEveryOption()
        {
            Assert.Throws<CommandLineException>(() => _parser.Parse(new[] { "--unknown" }));
            Assert.Throws<CommandLineException>(() => _parser.Parse(new[] { "-x" }));
            // Giving the same flag twice, once short and once long, is an error even though the
            // two spellings agree.
            Assert.Throws<CommandLineException>(() => _parser.Parse(new[] { "-s", "--silent" }));
            // A bare word with no option in front of it is rejected too, not taken as a positional
            // argument.
            Assert.Throws<CommandLineException>(() => _parser.Parse(new[] { "zip" }));

            string doc = _parser.GetDocumentation();
            // The short names carry a trailing space so that "-r" is not found inside "--root-dir"
            // or "-rc", and "-rc" is not found inside a longer token.
            foreach (string option in new[] { "--root-dir", "-r ", "--config-file", "--file-list", "--file-name", "-rc ", "--silent", "--only-file-list", "--do-not-show-zip-file" })
                Assert.Contains(option, doc);
        }
    }
}
