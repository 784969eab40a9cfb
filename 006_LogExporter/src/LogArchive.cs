/*
 * Builds a list of log files to export and packs them into a zip archive. The constructor fixes
 * the root directory and the config path and fills a table of brace placeholders such as
 * {INSTALLDIR}. ConfigureLogArchive must then load the config, because the config-based part of
 * CreateFileList and GetZipFileName read logLibraryConfig. CreateFileList expands each configured
 * entry into (source path, name in archive) pairs, can merge pairs read from a text file, and
 * renames colliding archive names. CreateZipArchive then writes each source file under its archive
 * name, stripping the ignore-date marker on the way.
 */
using LogExporter.Util.XVInfo;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using Galsafen.Util;

namespace LogExporter
{
	public class LogArchive
	{
		/// <summary>
		/// Combined with CommonApplicationData to give the {ETCEAPPDIR} placeholder; the pattern
		/// below gives {OSISAPPDIR}.
		/// </summary>
		private const string mitalia_folder_pattern = @"Fabrikam\MITALIA";
		private const string calrefen_folder_pattern = @"Minoza\CALREFEN";
		/// <summary>
		/// Appended to the entry assembly's file name to build the default config path.
		/// </summary>
		private const string log_config_extension = ".config";
		public XVInfo xvInfo;
		/// <summary>
		/// Appended to an archive name when a config entry sets IgnoreDate to true.
		/// CreateZipArchive removes it again before creating the entry, so it only tags pairs
		/// inside the list.
		/// </summary>
		public const string ignore_date_postfix = "{68C6F691-8D8D-4462-91A5-05666D0C1A72}";

		// Error codes
		public const int ERROR_SUCCESS = 0;
		/// <summary>
		/// Returned by CreateZipArchive when writing the archive throws.
		/// </summary>
		private const int ERROR_BAD_ARGUMENTS = 160;
		private const int ERROR_FILE_NOT_FOUND = 2;
		private const int ERROR_ACCESS_DENIED = 5;

		/// <summary>
		/// Maps each placeholder token to its replacement. It is null until InitializePlaceholder
		/// runs, and it is built only once.
		/// </summary>
		private Dictionary<string, string> placeholder;
		private string configPath = "";
		/// <summary>
		/// Null until ReadConfig runs. CreateLogFileTupleList and GetZipFileName dereference it.
		/// </summary>
		private LogLibraryConfig logLibraryConfig;
		/// <summary>
		/// Once set, GetInstallDir returns this value instead of the assembly folder.
		/// </summary>
		private string rootDir;

		/// <summary>
		/// A null root falls back to the entry assembly's folder. A null config falls back to
		/// "&lt;rootDir&gt;\&lt;entry exe name&gt;.config", so C:\App\Export.exe with no root gives
		/// C:\App\Export.config.
		/// </summary>
		public LogArchive(string root, string config)
		{
			if (root != null)
				rootDir = root;
			else
				rootDir = GetInstallDir();

			if (config != null)
				configPath = config;
			else
			{
				// rootDir is already set here, so a given root also decides where the default
				// config is looked for.
				var dir = GetInstallDir();
				var exe = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location);
				configPath = Path.Combine(dir, exe + log_config_extension);
			}

			// Built before the placeholder table, because several placeholders read its
			// properties.
			xvInfo = new XVInfo(rootDir);
			// Placeholders are resolved now, so {TIMESTAMP} holds the construction time.
			InitializePlaceholder();
		}

		/// <summary>
		/// Compares each pair against every later pair. When the archive names match
		/// case-insensitively but the pairs differ, the later name gets "_" plus a folder name that
		/// tells the sources apart. Example: C:\A\x\log.txt and C:\B\x\log.txt, both named
		/// x\log.txt; the shared "x" is skipped, "B" is returned, and the second name becomes
		/// x\log_B.txt. Returns how many colliding pairs were seen, including those that could not
		/// be renamed.
		/// </summary>
		private int ChangeNameOfDuplicates(ref List<Tuple<string, string>> list)
		{
			int numOfDuplicates = 0;
			for (int i = 0; i < list.Count; i++)
			{
				var item1 = list[i];
				for (int j = i + 1; j < list.Count; j++)
				{
					var item2 = list[j];

					// Pairs with the same source and the same name are skipped, so they are
					// neither renamed nor counted.
					if (item1.Equals(item2))
						continue;

					if (item1.Item2.Equals(item2.Item2, StringComparison.InvariantCultureIgnoreCase))
					{
						++numOfDuplicates;

						var extraPart = FindUniqueFolderName(item1.Item1, item2.Item1);
						// Null or empty means no telling folder was found; the name stays and the
						// collision remains.
						if (!string.IsNullOrEmpty(extraPart))
						{
							var filename = Path.Combine(Path.GetDirectoryName(item2.Item2), Path.GetFileNameWithoutExtension(item2.Item2));
							var extension = Path.GetExtension(item2.Item2);
							var listItem2Redefined = Tuple.Create(item2.Item1, filename + "_" + extraPart + extension);
							// The write-back means later comparisons in this loop see the new
							// name.
							list[j] = listItem2Redefined;
						}
					}
				}
			}
			return numOfDuplicates;
		}

		/// <summary>
		/// Round-trips the path through its short (8.3) form and back through GetLongPathName,
		/// which returns each component with its name as stored on disk. The drive letter is
		/// uppercased in between. The result is the first "length" characters of the long-path
		/// buffer, as counted by GetLongPathName.
		/// </summary>
		private string ChangePathToCorrectCase(string filename)
		{
			char[] sleepwalk = new char[1024];
			var length = Win32API.GetShortPathName(filename, sleepwalk, sleepwalk.Length);

			// Only a drive-letter path such as "c:\..." has ':' at index 1; UNC paths keep their
			// first character.
			if (sleepwalk[1].Equals(':'))
				sleepwalk[0] = char.ToUpperInvariant(sleepwalk[0]);

			string shortpath = new string(sleepwalk);

			sleepwalk = new char[1024];
			length = Win32API.GetLongPathName(shortpath, sleepwalk, sleepwalk.Length);
			string longpath = new string(sleepwalk);
			return longpath.Substring(0, (int)length);
		}

		/// <summary>
		/// Loads logLibraryConfig and reports failures by throwing, so ERROR_SUCCESS is its only
		/// return value.
		/// </summary>
		public int ConfigureLogArchive()
		{
			if (!File.Exists(configPath))
				throw new FieldAccessException("Configuration file does not exist.");

			if (ReadConfig() == null)
				throw new ArgumentException("LogLibraryConfig is null");

			// Returns at once here, because the constructor has already built the table.
			InitializePlaceholder();

			return ERROR_SUCCESS;
		}

		/// <summary>
		/// Pairs are (source path, name inside the archive). With optional_onlyfilelist the config
		/// is skipped and only the text file contributes. With optional_recovery, entries marked
		/// Recovery=ignore are dropped. Always returns ERROR_SUCCESS.
		/// </summary>
		public int CreateFileList(out List<Tuple<string, string>> listLogFiles, string optional_filelist = null, bool optional_onlyfilelist = false, bool optional_recovery = false)
		{
			listLogFiles = new List<Tuple<string, string>>();

			if (!optional_onlyfilelist)
				listLogFiles = CreateLogFileTupleList(logLibraryConfig, optional_recovery);

			if (optional_filelist != null && File.Exists(optional_filelist))
			{
				var tuplesFromFile = TextFileToTupleList(optional_filelist);
				ListExtensions.AddUniqueItem1(listLogFiles, tuplesFromFile);
			}

			// Runs after the merge, so names from the config and from the text file are checked
			// against each other.
			ChangeNameOfDuplicates(ref listLogFiles);

			return ERROR_SUCCESS;
		}

		/// <summary>
		/// Resolves placeholders in each entry's Path and FileName, then expands the entry by
		/// category. The multiple-style categories search a folder for matching files. "systeminfo"
		/// writes a fresh report and adds it. Any other entry names one file, which is taken only
		/// if it exists.
		/// </summary>
		private List<Tuple<string, string>> CreateLogFileTupleList(LogLibraryConfig llc, bool optional_recovery = false)
		{
			List<Tuple<string, string>> listLogFiles = new List<Tuple<string, string>>();
			foreach (var logFile in llc.Config.LogFiles)
			{
				var ignore_string = "";
				// Matched case-insensitively, so "TRUE" also tags every file of this entry with
				// the marker.
				if (!string.IsNullOrEmpty(logFile.IgnoreDate) && logFile.IgnoreDate.Equals("true", StringComparison.InvariantCultureIgnoreCase))
					ignore_string = ignore_date_postfix;

				// Do not include ignore_recovery files when parameter "ignore_recovery" is set
				if (optional_recovery && !String.IsNullOrEmpty(logFile.Recovery) && logFile.Recovery.Equals("ignore", StringComparison.InvariantCultureIgnoreCase) == true)
				{
					continue;
				}

				if
				(
					logFile.Category != null &&
					(logFile.Category.Equals("multiple", StringComparison.InvariantCultureIgnoreCase) ||
					logFile.Category.Equals("multiple_", StringComparison.InvariantCultureIgnoreCase) ||
					logFile.Category.Equals("etcelog", StringComparison.InvariantCultureIgnoreCase) ||
					logFile.Category.Equals("osislog", StringComparison.InvariantCultureIgnoreCase))
				)
				{
					string logFilePath = ReplacePlaceholder(logFile.Path);
					// For "multiple_", spaces in the resolved pattern become underscores, so "My
					// App*.log" searches for "My_App*.log".
					string searchPattern = logFile.Category.Equals("multiple_", StringComparison.InvariantCultureIgnoreCase) ? ReplacePlaceholder(logFile.FileName).Replace(' ', '_') : ReplacePlaceholder(logFile.FileName);
					// etcelog and osislog use the regex-filtered MITALIA/CALREFEN search and pass
					// the unresolved FileName. The other categories do a recursive wildcard
					// search.
					foreach (string filename in (logFile.Category.Equals("etcelog", StringComparison.InvariantCultureIgnoreCase) || logFile.Category.Equals("osislog", StringComparison.InvariantCultureIgnoreCase)) ? GetLogFiles(logFilePath, logFile.FileName) : DirectoryGetFiles(logFilePath, searchPattern, SearchOption.AllDirectories))
					{
						FileInfo fileInfo = new FileInfo(ChangePathToCorrectCase(filename));
						// The archive name keeps the parent folder, so C:\Logs\Svc\a.log becomes
						// Svc\a.log; ChangeNameOfDuplicates later tells such names apart.
						string path_destination = fileInfo.Directory.Name;
						string file_destination = fileInfo.Name + ignore_string;
						// Item1 keeps the search result as returned; only the archive name comes
						// from the case-corrected path.
						Tuple<string, string> file = Tuple.Create(filename, Path.Combine(path_destination, file_destination));
						listLogFiles.Add(file);
					}
				}
				else if (logFile.Category != null && logFile.Category.Equals("systeminfo", StringComparison.InvariantCultureIgnoreCase))
				{
					string file = Path.Combine(ReplacePlaceholder(logFile.Path), ReplacePlaceholder(logFile.FileName));
					SystemInfo si = new SystemInfo();
					// The report is written to the resolved path first and is added only if a file
					// exists afterwards.
					si.writeSystemInfo(file);
					if (File.Exists(file))
					{
						file = ChangePathToCorrectCase(file);
                        var file_destination = ReplacePlaceholder(logFile.FileName) + ignore_string;
						Tuple<string, string> tmpListLogFiles = Tuple.Create(file, file_destination);
						listLogFiles.Add(tmpListLogFiles);
					}
				}
				else
				{
					string filename = Path.Combine(ReplacePlaceholder(logFile.Path), ReplacePlaceholder(logFile.FileName));
					if (File.Exists(filename))
					{
						FileInfo fileInfo = new FileInfo(ChangePathToCorrectCase(filename));
						// A non-empty category goes before the extension, so app.log with category
						// "server" becomes app_server.log.
						string file_destination = logFile.Category != null && logFile.Category.Length > 0 ? Path.GetFileNameWithoutExtension(fileInfo.FullName) + "_" + logFile.Category + fileInfo.Extension + ignore_string : fileInfo.Name + ignore_string;
						Tuple<string, string> file = Tuple.Create(fileInfo.FullName, file_destination);
						listLogFiles.Add(file);
					}
				}
			}
			return listLogFiles;
		}

		/// <summary>
		/// The result is both returned and stored in refResult. A null zip_path writes nothing and
		/// reports success. FileMode.Create overwrites an existing zip. Any exception while
		/// creating the file or an entry prints the stack trace and yields ERROR_BAD_ARGUMENTS.
		/// </summary>
		public static int CreateZipArchive(ref int refResult, List<Tuple<string, string>> listLogFiles, string zip_path = null)
		{
			refResult = ERROR_SUCCESS;
			if (zip_path == null)
				return ERROR_SUCCESS;

			try
			{
				using (var fs = new FileStream(zip_path, FileMode.Create))
				{
					using (var archive = new ZipArchive(fs, ZipArchiveMode.Create))
					{
						foreach (var entry in listLogFiles)
						{
							var filename_dst = entry.Item2;
							var idx = filename_dst.IndexOf(ignore_date_postfix, StringComparison.InvariantCultureIgnoreCase);
							// Only the first occurrence of the marker is removed, matched
							// case-insensitively.
							filename_dst = idx == -1 ? filename_dst : filename_dst.Remove(idx, ignore_date_postfix.Length);

							archive.CreateEntryFromFile(entry.Item1, filename_dst);
						}
					}
				}
			}
			catch (Exception e)
			{
				Console.Write(e.StackTrace);
				refResult = ERROR_BAD_ARGUMENTS;
				return refResult;
			}
			return refResult;
		}

		/// <summary>
		/// First tries a single Directory.GetFiles call. If a recursive search is denied access, it
		/// falls back to a manual walk that searches each level and recurses into subfolders,
		/// dropping those that fail, so the readable parts of a tree are still returned. Other
		/// errors, or a denied top-level-only search, give an empty array.
		/// </summary>
		private string[] DirectoryGetFiles(string path, string searchPattern, SearchOption searchOption)
		{
			var emptyResult = new string[0];
			try
			{
				return Directory.GetFiles(path, searchPattern, searchOption);
			}
			catch (UnauthorizedAccessException)
			{
				if (searchOption == SearchOption.TopDirectoryOnly)
					return emptyResult;
			}
			catch
			{
				return emptyResult;
			}

			try
			{
				string[] toplevelFiles = Directory.GetFiles(path, searchPattern, SearchOption.TopDirectoryOnly);
				foreach (string directory in Directory.GetDirectories(path))
				{
					try
					{
						// The recursive call first retries the full search for that subfolder, so
						// a denied folder deep down cuts off only its own branch.
						string[] subFiles = DirectoryGetFiles(directory, searchPattern, searchOption);
						toplevelFiles = toplevelFiles.Concat(subFiles).ToArray();
					}
					catch { } // Ignore exceptions of subdirectories
				}
				return toplevelFiles;
			}
			catch
			{
				return emptyResult;
			}
		}

		private string FindUniqueFolderName(string path1, string path2)
		{
			if (path1.Equals(path2, StringComparison.InvariantCultureIgnoreCase))
				return null;

			var path1P = Path.GetDirectoryName(path1);
			var path2P = Path.GetDirectoryName(path2);

			var name1 = Path.GetFileName(path1P);
			var name2 = Path.GetFileName(path2P);
			// GetFileName of a drive root such as "C:\" is empty, which ends the recursion.
			if (string.IsNullOrEmpty(name1) || string.IsNullOrEmpty(name2))
				return null;

			if (name1.Equals(name2, StringComparison.InvariantCultureIgnoreCase))
				return FindUniqueFolderName(path1P, path2P);

			// AppData
			if (name2.Equals("ProgramData", StringComparison.InvariantCultureIgnoreCase))
				return "AllUsers";
			if (name2.Equals("Local", StringComparison.InvariantCultureIgnoreCase))
				return "User";

			return name2;
		}

		private string GetDesktopFolder()
		{
			return Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
		}

		/// <summary>
		/// Falls back to the literal "UserName" when the identity has no name. The result feeds
		/// {USERNAMEUNIQUEID}.
		/// </summary>
		private string GetUserNameUniqueId()
		{
			var currentUserName = WindowsIdentity.GetCurrent().Name;
			if (currentUserName == null)
				currentUserName = "UserName";
			else if (currentUserName.Contains('\\'))
			{
				// Example: "CompanyName\\UserName" => "UserName"
				currentUserName = currentUserName.Split('\\').Last();
			}

			return currentUserName;
		}

		private string GetMITALIACommonFolder()
		{
			var appDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			return Path.Combine(appDir, mitalia_folder_pattern);
		}

		/// <summary>
		/// The wildcard pattern narrows the search first. The regex then keeps paths containing
		/// "MITALIA_", eight digits, "log" and optional digits, such as MITALIA_12345678.log2. The
		/// regex is tested against the whole path and is not anchored. A missing folder gives an
		/// empty array.
		/// </summary>
		private string[] GetMITALIALogFiles(string path, string optional_filename = null)
		{
			if (!Directory.Exists(path))
				return new string[0];

			string searchString;
			if (optional_filename == null)
				searchString = "MITALIA*.log*";
			else
				searchString = Path.GetFileNameWithoutExtension(optional_filename) + "*" + Path.GetExtension(optional_filename) + "*";

			var regex = new System.Text.RegularExpressions.Regex(@"MITALIA_[0-9]{8}.log[0-9]*");

			return Directory.GetFiles(path, searchString, SearchOption.AllDirectories).Where(file => regex.IsMatch(file)).ToArray();
		}

		/// <summary>
		/// Returns the entry assembly's folder until rootDir is set during construction, and
		/// rootDir after that.
		/// </summary>
		private string GetInstallDir()
		{
			if (rootDir == null)
				return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

			else
				return rootDir;
		}

		/// <summary>
		/// MITALIA results come first, then CALREFEN; both searches use the same optional_filename.
		/// </summary>
		private string[] GetLogFiles(string path, string optional_filename = null)
		{
			var calrefen = GetCALREFENLogFiles(path, optional_filename);
			var mitalia = GetMITALIALogFiles(path, optional_filename);
			return mitalia.Concat(calrefen).ToArray();
		}

		private string GetCALREFENCommonFolder()
		{
			var appDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			return Path.Combine(appDir, calrefen_folder_pattern);
		}

		/// <summary>
		/// Works like GetMITALIALogFiles, but with the CALREFEN prefix in both the default pattern
		/// and the regex.
		/// </summary>
		private string[] GetCALREFENLogFiles(string path, string optional_filename = null)
		{
			if (!Directory.Exists(path))
				return new string[0];

			string searchString;
			if (optional_filename == null)
				searchString = "CALREFEN*.log*";
			else
				searchString = Path.GetFileNameWithoutExtension(optional_filename) + "*" + Path.GetExtension(optional_filename) + "*";

			var regex = new System.Text.RegularExpressions.Regex(@"CALREFEN_[0-9]{8}.log[0-9]*");

			return Directory.GetFiles(path, searchString, SearchOption.AllDirectories).Where(file => regex.IsMatch(file)).ToArray();
		}

		private string GetTempFolder()
		{
			return Path.GetTempPath();
		}

		private string GetTimeStamp()
		{
			// The pattern has no colons, so the value can be used in file names.
			return DateTime.Now.ToString("yyyy-MM-ddTHHmmss");
		}

		private string GetUserFolder()
		{
			var appdir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			var microscopeager = xvInfo.FolderName;
			// The per-user folder is LocalApplicationData, then SettingsSubfolder.Subfolder, then
			// xvInfo.FolderName.
			return Path.Combine(appdir, SettingsSubfolder.Subfolder, microscopeager);
		}

		/// <summary>
		/// Needs ConfigureLogArchive to have run first. Both ZipFilePath and ZipFileName may
		/// contain placeholders.
		/// </summary>
		public string GetZipFileName()
		{
			string zip_path = logLibraryConfig.Config.ZipFilePath;
			return Path.Combine(ReplacePlaceholder(zip_path), ReplacePlaceholder(logLibraryConfig.Config.ZipFileName));
		}

		/// <summary>
		/// Later calls return at once, so values such as {TIMESTAMP} stay fixed for the object's
		/// life.
		/// </summary>
		private void InitializePlaceholder()
		{
			if (placeholder != null)
				return;

			placeholder = new Dictionary<string, string>();

			placeholder.Add("{INSTALLDIR}", GetInstallDir());
			placeholder.Add("{COMMONAPPDIR}", xvInfo.CommonFolder);
			placeholder.Add("{OSISAPPDIR}", GetCALREFENCommonFolder());
			placeholder.Add("{ETCEAPPDIR}", GetMITALIACommonFolder());
			placeholder.Add("{TEMPDIR}", GetTempFolder());
			placeholder.Add("{USERAPPDIR}", GetUserFolder());
			placeholder.Add("{APPNAME}", xvInfo.ApplicationName);
			placeholder.Add("{PKGNAME}", xvInfo.PackageName);
			placeholder.Add("{EXENAME}", xvInfo.ExeName);
			placeholder.Add("{TIMESTAMP}", GetTimeStamp());
			placeholder.Add("{DESKTOP}", GetDesktopFolder());
			placeholder.Add("{USERNAMEUNIQUEID}", GetUserNameUniqueId());
		}

		/// <summary>
		/// Applies every placeholder as a plain substring replace, then collapses doubled
		/// backslashes while keeping a leading "\\" for UNC paths. Example: "{TEMPDIR}\x.log" with
		/// TEMPDIR "C:\Temp\" becomes "C:\Temp\\x.log" and then "C:\Temp\x.log".
		/// </summary>
		private string ReplacePlaceholder(string string_with_placeholder)
		{
			if (placeholder == null)
				InitializePlaceholder();

			string newString = string_with_placeholder;

			foreach (KeyValuePair<string, string> keyValPair in placeholder)
			{
				newString = newString.Replace(keyValPair.Key, keyValPair.Value);
			}

			newString = (newString.StartsWith("\\\\") ? "\\" : "") + newString.Replace("\\\\", "\\");

			return newString;
		}

		/// <summary>
		/// Stores the loaded config in the field and returns it. Returns null only when the file is
		/// missing.
		/// </summary>
		private LogLibraryConfig ReadConfig()
		{
			if (!File.Exists(configPath))
				return null;

			logLibraryConfig = new LogLibraryConfig();
			logLibraryConfig.ReadConfig(configPath);

			return logLibraryConfig;
		}

		/// <summary>
		/// Each line holds a source path, optionally followed by the separator and a name to use
		/// inside the archive. Lines whose source does not exist are skipped.
		/// </summary>
		private List<Tuple<string, string>> TextFileToTupleList(string textfile)
		{
			if (textfile == null || !File.Exists(textfile))
				return null;

			List<Tuple<string, string>> result = new List<Tuple<string, string>>();

			foreach (var line in File.ReadLines(textfile))
			{
				string srcPath = line;
				string dstName = "";

				// We offer the opportunity to rename the file within the zip
				// Example of usage: cw2_stdout.log~~°-°~~D:\Daten\WebStorm.log
				// For this case the file cw2_stdout.log will be renamed to D:\Daten\WebStorm.log before zip.
				var idx = srcPath.IndexOf("~~°-°~~");
				// A separator at position 0 is not split off, so that whole line is taken as the
				// path.
				if (idx > 0)
				{
					srcPath = line.Substring(0, idx);
					// 7 is the separator's length, so dstName is everything after it.
					dstName = line.Substring(idx + 7);
				}

				if (File.Exists(srcPath))
				{
					FileInfo fileInfo = new FileInfo(ChangePathToCorrectCase(srcPath));
					var name = string.IsNullOrEmpty(dstName) ? fileInfo.Name : dstName;
					Tuple<string, string> entry = Tuple.Create(fileInfo.FullName, name);
					result.Add(entry);
				}
			}

			return result;
		}
	}
}
