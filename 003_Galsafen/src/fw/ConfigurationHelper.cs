/*
 * Builds and caches the per-application data directory under the common application data folder,
 * and reads an assembly's file build number. The directory joins the shared settings subfolder
 * with the last folder name of the application's base directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using Galsafen.Util;

namespace galsafen.fw
{
	public static class ConfigurationHelper
	{
		static string applicationDataDirectory = null;
		static string applicationFolder = null;
		public static string ApplicationDataDirectory
		{
			get
			{
				if (applicationDataDirectory == null)
				{
					applicationDataDirectory = Path.Combine(
					Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), SettingsSubfolder.Subfolder),
						ApplicationFolder);
				}

				return applicationDataDirectory;
			}
			// Setting null makes the next get rebuild the default path.
			set
			{
				applicationDataDirectory = value;
			}
		}

		private static string ApplicationFolder
		{
			get
			{
				if (applicationFolder == null)
				{
					string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
					// Example: C:\Apps\Tool\ splits into four parts with an empty last one, so
					// index n-2 picks Tool. Without the trailing separator, n-1 picks it.
					string[] parts = baseDirectory.Split(Path.DirectorySeparatorChar);
					int n = parts.Length;
					int i = n - 1;

					// for applications in debug projects, the base directory may end with the path separator char.
					if (baseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()) && n > 1)
					{
						i = n - 2;
					}

					applicationFolder = parts[i];
				}

				return applicationFolder;
			}
		}

		public static int GetBuildNoFromAssembly(System.Reflection.Assembly assembly)
		{
			try
			{
				FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(assembly.Location);
				return fvi.FileBuildPart; // this is indeed the build no.
			}
			catch (Exception)
			{
			}

			// Any failure, such as an empty Location or a missing file, returns 0, so 0 also means
			// the build number is unknown.
			return 0;
		}

	}
}
