/*
 * Picks, once per process, which settings subfolder name the application uses, from a switch in an
 * ini file in the application's base directory. ConfigurationHelper places the result under the
 * common application data folder.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Galsafen.Util
{
    internal class SettingsSubfolder
    {
        public static string Subfolder { get; }

        static SettingsSubfolder()
        {
            Subfolder = GetSubFolder(AppDomain.CurrentDomain.BaseDirectory);
        }

        public static string GetSubFolder(string baseDirectory)
        {
            // The Win32 call returns the default 0 when the file, section or key is missing, so
            // only a nonzero value selects the second folder.
            return Native.GetPrivateProfileInt("ResistantSettings", "UseOldCompanyName", 0, Path.Combine(baseDirectory, "appProps.ini")) == 0 ? Galsafen.CorporateIdentity.Company.SettingsFolder :
                          Galsafen.CorporateIdentity.Company.SettingsFolderCalrefen;
        }

        class Native
        {
            [DllImport("kernel32", EntryPoint = "GetPrivateProfileInt")]
            public static extern uint GetPrivateProfileInt(string section, string key, int def, string filePath);
        }
    }
}
