using System;
using System.IO;
using System.Runtime.InteropServices;
using Galsafen.CorporateIdentity;

namespace Galsafen.Util
{
    /// <summary>
    /// This class find the correct settings subfolder, e.g. a AppData\Local folder in which XV
    /// should save its settings. This feature is provided because of the renaming of the company.
    /// </summary>
    class SettingsSubfolder
    {
        static SettingsSubfolder()
        {
            SettingsSubfolder.Subfolder = SettingsSubfolder.GetSubFolder(AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// This is the subfolder in which XV should store its settings. At the first start, this class
        /// is tries to find a file "appProps.ini" in the installation directory. If this file exists and the settings "ResistantSettings -> UseOldCompanyName"
        /// is true, the folder with the old company name is taken. Otherwise the folder with the current company name is taken.
        /// </summary>
        public static string Subfolder { get; } = null;

        public static string GetSubFolder(string baseDirectory)
        {
            uint useOldSettingsFolder = Native.GetPrivateProfileInt("ResistantSettings", "UseOldCompanyName", 0, Path.Combine(baseDirectory, "appProps.ini"));
            if (useOldSettingsFolder != 0)
            {
                return Company.SettingsFolderCalrefen;
            }

            return Company.SettingsFolder;
        }
        /// <summary>
        /// Native functions by using the mscorlib.
        /// </summary>
        class Native
        {
            [DllImport("kernel32", EntryPoint = "GetPrivateProfileInt")]
            public static extern uint GetPrivateProfileInt(string section,
            string key, int def, string filePath);
        }
    }
}
