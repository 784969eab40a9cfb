using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using LogExporter;

namespace LogExporter
{
    /// <summary>
    /// Describes a file entry of the log archive.
    /// </summary>
    public class LogFileEntry
    {
        /// <summary>
        /// Gets an estimation of the compressed file size.
        /// </summary>
        public long Estimation { get; private set; }

        /// <summary>
        /// Gets the length of the file in bytes.
        /// </summary>
        public long Length { get; private set; }

        /// <summary>
        /// Gets the length of the file in arbitrary units.
        /// </summary>
        public long LengthUnit { get; private set; }

        /// <summary>
        /// Gets the date the file was last modified.
        /// </summary>
        public DateTime Modified { get; private set; }

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the path of the file.
        /// </summary>
        public string Path { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating if the file is selected.
        /// </summary>
        public bool Selected { get; set; }

        /// <summary>
        /// Holds file extensions and their compression factors.
        /// </summary>
        private Dictionary<string, double> _comp_factors = new Dictionary<string, double>()
        {
            { ".txt", 0.2 },
            { ".ini", 0.5 },
            { ".log", 0.1 },
            { ".1", 0.1 },
            { ".2", 0.1 },
            { ".3", 0.1 },
            { ".4", 0.1 },
            { ".5", 0.1 },
            { ".6", 0.1 },
            { ".7", 0.1 },
            { ".8", 0.1 },
            { ".9", 0.1 },
            { ".xml", 0.8 },
            { ".dat", 0.4 },
            { ".procdef", 0.5 },
            { ".oex", 0.5 },
            { ".htm", 0.8 },
            { ".html", 0.8 },
            { ".dmp", 0.17 },
            { ".evtx", 0.8 },
            { ".zip", 1.0 }
        };

        /// <summary>
        /// Constructs a LogFileEntry object.
        /// </summary>
        /// <param name="path">The path of the file.</param>
        /// <param name="name">The file name to be used inside the archive.</param>
        /// <param name="modified">The date the file was last modified.</param>
        /// <param name="length">The length of the file in bytes.</param>
        /// <param name="lengthunit">The length of the file in units.</param>
        public LogFileEntry(string path, string name, DateTime modified, long length, long lengthunit)
        {
            this.Path = path;
            this.Name = name;
            this.Modified = modified;
            this.Length = length;
            this.LengthUnit = lengthunit;
            this.Estimation = EstimateFileSize();
            this.Selected = true;   // Select all to create an archive of all initially.
        }

        private long EstimateFileSize()
        {
            double factor = 1.0;
            string extension = System.IO.Path.GetExtension(Path);
            if (_comp_factors.TryGetValue(extension, out factor) == true)
            {
                return (long)(Length * factor);
            }

            return Length;
        }
    }

    /// <summary>
    /// Implementation of the IComparer interface for sorting LogFileEntry objects.
    /// </summary>
    public class SortLogFilesByLength : IComparer<LogFileEntry>
    {
        /// <summary>
        /// Gets or sets the sort direction.
        /// </summary>
        public System.ComponentModel.ListSortDirection ListSortDirection { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="listSortDirection">The value to initialize ListSortDirection.</param>
        public SortLogFilesByLength(System.ComponentModel.ListSortDirection listSortDirection)
        {
            ListSortDirection = listSortDirection;
        }

        /// <summary>
        /// Implementation of the IComparer.Compare method to sort by length.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>A signed integer value based on direction and the result of the comparison of x and y.</returns>
        public int Compare(LogFileEntry x, LogFileEntry y)
        {
            if (null == x || null == y)
            {
                return 0;
            }
            
            if (System.ComponentModel.ListSortDirection.Descending == ListSortDirection)
            {
                return y.Length.CompareTo(x.Length);
            }

            return x.Length.CompareTo(y.Length);
        }
    }

    /// <summary>
    /// This class encapsulates the calls to the methods which do create the .zip archvie.
    /// </summary>
    public class ZipFileCreator
    {
        private static List<Tuple<string, string>> ConvertToTupleList(List<LogFileEntry> list, bool onlyselected = false)
        {
            List<Tuple<string, string>> listLogFiles = new List<Tuple<string, string>>();
            if (null != list)
            {
                foreach (LogFileEntry entry in list)
                {
                    // Select either all or only the selected files.
                    if (entry.Selected == true || onlyselected == false)
                    {
                        Tuple<string, string> file = Tuple.Create(entry.Path, entry.Name);
                        listLogFiles.Add(file);
                    }
                }
            }

            return listLogFiles;
        }

        /// <summary>
        /// Method to create a log archive. User interaction is disabled.
        /// </summary>
        /// <param name="list">A list of LogFileEntry objects.</param>
        /// <param name="file">The full path and file name of the archive which has to be created.</param>
        /// <returns>Zero in case of success. Else other values.</returns>
        public static int CreateZipArchive(List<LogFileEntry> list, string file)
        {
            if (IsEnoughSpaceOnDisk(list, file) == false)
            {
                return -1;
            }
            // Only use files which are like selected.
            List<Tuple<string, string>> listLogFiles = ConvertToTupleList(list, true);
            int refResult = 1;  // Set to error.
            LogArchive.CreateZipArchive(ref refResult, listLogFiles, file);
            if (!File.Exists(file) || refResult != 0)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Method to create a log archive and show a progress dialog. User interaction is disabled.
        /// </summary>
        /// <param name="list">A list of LogFileEntry objects.</param>
        /// <param name="file">The full path and file name of the archive which has to be created.</param>
        /// <param name="caption">The caption for the progress dialog window.</param>
        /// <param name="message">The message to be shown in the progress dialog.</param>
        /// <param name="ico">The icon to be shown.</param>
        /// <param name="pw">The parent window for the progress window.</param>
        /// <returns>Zero in case of success. Else other values.</returns>        
        public static int CreateZipArchiveAndShowProgressDialog(List<LogFileEntry> list, string file, string caption, string message, ImageSource ico, Window pw)
        {
            if (IsEnoughSpaceOnDisk(list, file) == false)
            {
                return -1;
            }

            ProgressWindow progressWindow = new ProgressWindow();
            progressWindow.Icon = ico;
            progressWindow.Message = message;
            progressWindow.Title = caption;
            if (null != pw)
            {
                progressWindow.ParentWindow = pw;
            }

            // Only use files which are like selected.
            List<Tuple<string, string>> listLogFiles = ConvertToTupleList(list, true);
            int refResult = 1;  // Set to error.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (object obj, DoWorkEventArgs e) => { LogArchive.CreateZipArchive(ref refResult, listLogFiles, file); };
            worker.RunWorkerCompleted += (object obj, RunWorkerCompletedEventArgs e) => { RunWorkerCompleted(progressWindow); };
            worker.RunWorkerAsync();
            progressWindow.ShowDialog();
            if (!File.Exists(file) || refResult != 0)
            {
                return 1;
            }
            return 0;
        }
        
        private static bool IsEnoughSpaceOnDisk(List<LogFileEntry> list, string file)
        {
            long sizeEstimation = 0;
            foreach (LogFileEntry entry in list)
            {
                sizeEstimation += entry.Selected ? entry.Estimation : 0;
            }
            long sizeOnDisk;
            try
            {
                sizeOnDisk = new DriveInfo(Path.GetPathRoot(file)).AvailableFreeSpace;
            }
            catch (Exception ex) when (ex is ArgumentException || ex is IOException || ex is UnauthorizedAccessException)
            {
                return true;
            }
            if (sizeEstimation > sizeOnDisk)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Method to check if the given path is writable.
        /// </summary>
        /// <param name="path">The path string to be checked.</param>
        /// <returns>True in case of success, otherwise false.</returns>
        public static bool IsPathWritable(string path)
        {
            try
            {
                using (var fs = File.Create(
                    Path.Combine(path, Path.GetRandomFileName()),
                    1,
                    FileOptions.DeleteOnClose)
                ) { }
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static void RunWorkerCompleted(ProgressWindow progressWindow)
        {
            progressWindow.Completed = true;
            progressWindow?.Close();
        }
    }

    /// <summary>
    /// Implementation of the .NET Framework Application class. It parses the command line,
    /// collects the log files and creates the archive either silently or via the main window.
    /// </summary>
    public partial class App : Application
    {
        private AppViewModel ViewModel;

        /// <summary>
        /// Method to delete a resource which is owned by the Windows GUI.
        /// </summary>
        /// <param name="hObject">A value holding the resource to be deleted.</param>
        /// <returns>Returns false for failure, otherwise true.</returns>
        [DllImport("gdi32.dll")]
        static extern bool DeleteObject(IntPtr hObject);

        private ImageSource ConvertIconToImageSource(Icon icon)
        {
            using (Bitmap bitmap = icon.ToBitmap())
            {
                IntPtr btmap = bitmap.GetHbitmap();
                ImageSource imgsource = Imaging.CreateBitmapSourceFromHBitmap(btmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                // Owner of the resource is the Windows GUI, so below methode by be called.
                DeleteObject(btmap);
                return imgsource;
            }
        }

        private  static Options ParseCommandLine(IEnumerable<string> args)
        {
            // Create the command line parser.
            LogExporter.Util.SimpleCommandLineParser.SimpleCommandLineParser parser = new LogExporter.Util.SimpleCommandLineParser.SimpleCommandLineParser();
            // Set up the parameters to be parsed.
            var rootDirectoryParameter = new LogExporter.Util.SimpleCommandLineParser.Parameter<string>("root-dir", "r", "Path to root directory.");
            var configFileParameter = new LogExporter.Util.SimpleCommandLineParser.Parameter<string>("config-file", "c", "Path to the configuration file.");
            var fileListParameter = new LogExporter.Util.SimpleCommandLineParser.Parameter<string>("file-list", "l", "Path to text file containing paths to additional files to archive.");
            var fileNameParameter = new LogExporter.Util.SimpleCommandLineParser.Parameter<string>("file-name", "f", "File name for archive.");
            var recoveryParameter = new LogExporter.Util.SimpleCommandLineParser.Parameter<bool>("recovery", "rc", "Enter recovery mode.");
            var silentParameter = new LogExporter.Util.SimpleCommandLineParser.Parameter<bool>("silent", "s", "Execute silently.");
            var onlyFileListParameter = new LogExporter.Util.SimpleCommandLineParser.Parameter<bool>("only-file-list", "o", "Use file list only and do not search for files in path.");
            var doNotShowZipFileParameter = new LogExporter.Util.SimpleCommandLineParser.Parameter<bool>("do-not-show-zip-file", "d", "Do not show zip file.");

            parser.AddParameter(rootDirectoryParameter);
            parser.AddParameter(configFileParameter);
            parser.AddParameter(fileListParameter);
            parser.AddParameter(fileNameParameter);
            parser.AddParameter(recoveryParameter);
            parser.AddParameter(silentParameter);
            parser.AddParameter(onlyFileListParameter);
            parser.AddParameter(doNotShowZipFileParameter);

            // Parse the arguments. Store the options.
            Options options;
            try
            {
                parser.Parse(args);

                options.rootPath = rootDirectoryParameter.Value;
                options.configPath = configFileParameter.Value;
                options.fileList = fileListParameter.Value;
                options.fileName = fileNameParameter.Value;
                options.recovery = recoveryParameter.Value;
                options.silent = silentParameter.Value;
                options.onlyFileList = onlyFileListParameter.Value;
                options.doNotShowZipFile = doNotShowZipFileParameter.Value;
            }
            catch (LogExporter.Util.SimpleCommandLineParser.CommandLineException e)
            {
                Trace.TraceError(e.Message);
                Console.Write(Environment.NewLine + parser.GetDocumentation());
                throw e;
            }
            
            return options;
        }

        internal struct Options
        {
            public bool doNotShowZipFile;
            public bool onlyFileList;
            public bool recovery;
            public bool silent;
            public string configPath;
            public string fileList;
            public string fileName;
            public string rootPath;
        }

        private Options AppOptions { get; set; }
        private Util.XVInfo.XVInfo AppXVInfo { get; set; }
        private LogArchive Archive { get; set; }
        private Localization Local { get; set; }
        private Mutex Mutex { get; set; }

        [STAThread]
        private static void Main()
        {
            App app = null;
            try
            {
                app = new App();
            }
            catch
            {
                ExitApp();
            }

            int returnvalue = Int32.MinValue;
            if (app.AppOptions.silent == true)
            {
                returnvalue = ZipFileCreator.CreateZipArchive(app.ViewModel.LogFileListAll, app.ViewModel.Path);
            }
            else
            {
                returnvalue = app.Run(new MainWindow()
                {
                    DataContext = app.ViewModel,
                    RecoveryMode = app.ViewModel.RecoveryMode
                });
            }
            Environment.ExitCode = returnvalue;

            if (returnvalue == 0 && app.AppOptions.doNotShowZipFile == false)
            {
                app.OpenExplorerAndSelect(app.ViewModel.Path);
            }
        }

        private App()
        {
            CreateMutex();
            Initialize(GetCommandLineArgs());
            InitializeComponent();
        }

        ~App()
        {
            // Mutex will be released automatically when process terminates.
            // This just closes the handle, useful when instance is disposed of explicitly, but not for a global mutex.
            Mutex?.Close();
        }

        private bool CreateMutex()
        {
            bool createdNew = false;
            Mutex = new System.Threading.Mutex(true, "Local\\MITALIA.LogExporter.exe", out createdNew);
            if (createdNew == false)
            {
                throw new System.ApplicationException("Only one instance is allowed.");
            }
            return createdNew;
        }

        private static void ExitApp()
        {
            if (null != Application.Current.MainWindow)
            {
                Application.Current.MainWindow.Close();
            }
            Environment.Exit(1);
        }

        private List<LogFileEntry> GetAllLogFiles(LogArchive logArchive, int unit_divisor, string optional_filelist = null, bool optional_onlyfilelist = false, bool optional_recovery = false)
        {
            List<Tuple<string, string>> listFiles;
            logArchive.CreateFileList(out listFiles, optional_filelist, optional_onlyfilelist, optional_recovery);

            List<LogFileEntry> listLogFiles = new List<LogFileEntry>();
            foreach (Tuple<string, string> file in listFiles)
            {
                DateTime lastWriteTime = GetLastWriteTime(file.Item1);
                long length = new FileInfo(file.Item1).Length;
                double lengthunit = (double)length / (double)unit_divisor;
                lengthunit = System.Math.Round(lengthunit, MidpointRounding.AwayFromZero);
                LogFileEntry entry = new LogFileEntry(file.Item1, file.Item2, lastWriteTime, length, (long)lengthunit);
                listLogFiles.Add(entry);
            }

            // Sort files by length in descending order.
            listLogFiles.Sort(new SortLogFilesByLength(System.ComponentModel.ListSortDirection.Descending));

            return listLogFiles;
        }

        // Extract the icon of the executable or library which holds the company logo.
        private ImageSource GetApplicationIcon(string path, string file)
        {
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(file))
            {
                return null; 
            }

            // Use the logo library as the provider for the file icon.
            string executable = Path.Combine(AppXVInfo.InstallDir, AppXVInfo.LogoDll).ToString();
            Icon icon = null; 
            if (null != executable)
            {
                try
                {
                    icon = Icon.ExtractAssociatedIcon(executable);
                }
                catch
                {
                    return null;    // Default icon will be loaded elsewhere.
                }
            }

            // Convert the icon to type ImageSource.
            if (icon != null)
            {
                using (icon)
                {
                    return ConvertIconToImageSource(icon);
                }
            }
                
            return null;
        }

        private List<string> GetCommandLineArgs()
        {
            List<string> arguments = new List<string>();

            // First argument is the path to the executable, so I just skip it.
            string[] args = Environment.GetCommandLineArgs();
            for (int i = 1; i < args.Length; i++)
            {
                arguments.Add(args[i]);
            }

            return arguments;
        }

        private ImageSource GetDefaultIcon()
        {
            using (Icon icon = LogExporter.Properties.Resources.Icon)
            {
                return ConvertIconToImageSource(icon);
            }
        }

        private DateTime GetLastWriteTime(string path)
        {
            string filename = System.IO.Path.GetFileNameWithoutExtension(path);

            if (filename.StartsWith("MITALIA_") || filename.StartsWith("CALREFEN_"))
            {
                int start = filename.IndexOf('_') + 1;
                if (filename.Length == start + 8)
                {
                    // E.g. MITALIA_20191103 is the date from which the logs of 2019-11-03 onwards are stored.
                    DateTime date;
                    if (DateTime.TryParseExact(filename.Substring(start, 8), "yyyyMMdd",
                        System.Globalization.CultureInfo.InvariantCulture,
                        System.Globalization.DateTimeStyles.None, out date) == true)
                    {
                        return date;
                    }
                    else
                    {
                        int year, month, day;
                        if (int.TryParse(filename.Substring(start, 4), out year) == true &&
                            int.TryParse(filename.Substring(start + 4, 2), out month) == true &&
                            int.TryParse(filename.Substring(start + 6, 2), out day) == true)
                        {
                            return new DateTime(year, month, day);
                        }
                    }
                }
            }

            return File.GetLastWriteTime(path);
        }

        public void Initialize(List<string> args)
        {
            Options options = ParseCommandLine(args);
            if (null == options.rootPath)
            {
                // Obtain the root path if command line was not used.
                Assembly progExe = Assembly.GetEntryAssembly();
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(progExe.Location);
                options.rootPath = fileInfo.Directory.FullName;
            }

            if (null != options.fileName)
            {
                // If a file name was given by the application invoking LogExporter, create the absolute path.
                System.IO.FileInfo zipFile = new System.IO.FileInfo(options.fileName);
                options.fileName = zipFile.FullName;
            }

            // Save the app options.
            AppOptions = options;

            // Get the XVInfo for the root path.
            AppXVInfo = new LogExporter.Util.XVInfo.XVInfo(AppOptions.rootPath);

            // Load the language strings from the resources.dll or the default language strings.
            Local = new Localization();
            Local.SetLanguage(ref g_ResourceManager.RMngr, AppXVInfo.ApplicationLanguage);

            Archive = new LogArchive(AppOptions.rootPath, AppOptions.configPath);
            Archive.ConfigureLogArchive();

            ViewModel = new AppViewModel();
            ViewModel.CustomLanguage = new CustomLanguage(Local.CurrentCulture.LCID, ViewModel.Unit.ToUnitString());
            ViewModel.Days = AppXVInfo.LogStoragePeriod;
            ViewModel.DayStart = System.DateTime.Now.AddDays(-ViewModel.Days);
            ViewModel.Icon = GetApplicationIcon(AppXVInfo.InstallDir, AppXVInfo.LogoDll) ?? GetDefaultIcon();
            ViewModel.LogFileListAll = GetAllLogFiles(Archive, (int)ViewModel.Unit, AppOptions.fileList, AppOptions.onlyFileList, AppOptions.recovery);
            ViewModel.OriginalPath = options.fileName ?? Archive.GetZipFileName();
            ViewModel.Path = ViewModel.OriginalPath;
            ViewModel.RecoveryMode = options.recovery;
            ViewModel.StringsForApp.GetStringsFromResourceManager();
        }

        public void OpenExplorerAndSelect(string path)
        {
            if (File.Exists(path) || System.IO.Directory.Exists(path))
            {
                ProcessStartInfo startInfo = new ProcessStartInfo()
                {
                    FileName = "explorer.exe",
                    Arguments = "/select,\"" + path + "\""
                };
                Process.Start(startInfo);
            }
        }
    }
}
