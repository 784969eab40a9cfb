/*
 * Gathers facts about one installed viewer application from its installation folder. These include
 * the executable found there, settings from its ini file under the common application data folder,
 * the log retention period from a separate Log.ini, and package data from registry entries under
 * the two keys named in Company whose InstallDir matches. Everything is computed once in the
 * constructor and exposed through read-only properties. All ini paths are derived from InstallDir,
 * so it must be set before any other getter runs. Each ini read rebuilds the path and rescans the
 * folder for the executable.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Galsafen.CorporateIdentity;
using Galsafen.Util;

namespace LogExporter.Util.XVInfo
{
    public class XVInfo
    {
        #region Properties
        public CultureInfo ApplicationCulture { get; private set; }
        public int ApplicationLanguage { get; private set; }
        public string ApplicationName { get; private set; }
        public string CommonFolder { get; private set; }
        public string ExeName { get; private set; }
        public string FolderName { get; private set; }
        public string IniFile { get; private set; }
        public string InstallDir { get; private set; }
        public string LogoDll { get; private set; }
        /// <summary>
        /// Measured in days; it is 28 when no Log.ini section supplies a usable number.
        /// </summary>
        public int LogStoragePeriod { get; private set; }
        public string PackageName { get; private set; }
        public string PackageNumber { get; private set; }
        public string Solutions { get; private set; }
        #endregion

        #region Private Methods
        /// <summary>
        /// Retrieves a string from the specified section in an initialization file.
        /// https://docs.microsoft.com/en-us/windows/desktop/api/winbase/nf-winbase-getprivateprofilestring
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string section, string key,
    string defaultValue, [In, Out] char[] value,
    int size, string filePath);

        /// <summary>
        /// Retrieves the names of all sections in an initialization file.
        /// https://docs.microsoft.com/en-us/windows/desktop/api/winbase/nf-winbase-getprivateprofilesectionnames
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileSectionNames([In, Out] char[] value,
    int size, string filePath);

        /// <summary>
        /// Reads the XVs ini file to get a certain value.
        /// </summary>
        /// <param name="section">INI file section to look for</param>
        /// <param name="name">INI file key</param>
        /// <param name="defaultvalue">Default value</param>
        /// <returns></returns>
        private string GetSisXVIniValue(string section, string name, string defaultvalue)
        {
            // IniFile is not yet assigned when the constructor first calls this method, so the
            // path is rebuilt here on every call, including the file-existence scan for the
            // executable.
            string tIniFile = GetIniFile();

            // When no ini path is available, the default is returned without calling the API.
            if (tIniFile == null) return defaultvalue;

            char[] sb = new char[512];
            // An empty string is passed as the API default, so a missing key or file yields length
            // 0 and the caller's default is used instead.
            int len = GetPrivateProfileString(section, name, "", sb, 512, tIniFile);

            if (len == 0)
                return defaultvalue;

            // When a value is truncated the API returns the buffer size minus one, here 511. Any
            // length of 510 or more is treated as unusable and the default is returned, so
            // accepted values have at most 509 characters.
            return len < 510 ? new string(sb, 0, len) : defaultvalue;
        }

        private int GetApplicationLanguage()
        {
            // 1033 is the LCID for en-US and is used when AppLanguage is missing or not an
            // integer; a null value simply fails TryParse.
            int tLID = 1033;
            string tApplicationLanguage = GetSisXVIniValue("GUI", "AppLanguage", null);


            if (Int32.TryParse(tApplicationLanguage, out int num))
            {
                return num;
            }

            return tLID;
        }

        /// <summary>
        /// Reads an ini file for the Application name.
        /// </summary>
        /// <returns>ApplicationName or null on errors.</returns>
        private string GetApplicationName()
        {
            // Returns null when the key is missing, empty, or 510 characters or longer.
            string tApplicationName = GetSisXVIniValue("System", "Application-Name", null);
            return tApplicationName;
        }

        /// <summary>
        /// Gets the SettingsSubfolder from XV. This is not exactly the same function from XV, but does the same.
        /// </summary>
        /// <returns></returns>
        private string GetCommonFolder()
        {
            var tCommonApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string tFolderName = GetFolderName();

            // The result is CommonApplicationData, then the subfolder chosen by SettingsSubfolder,
            // then the last segment of the installation path; for an installation at C:\Apps\XV
            // that last segment is XV.
            return Path.Combine(tCommonApplicationData, SettingsSubfolder.Subfolder, tFolderName);
        }

        private CultureInfo GetCultureInfo()
        {
            int tLID;
            if (!Int32.TryParse(GetSisXVIniValue("GUI", "AppLanguage", null), out tLID))
                tLID = 1033; // LID for en-US

            // new CultureInfo(int) throws CultureNotFoundException for an LCID the system does not
            // know, and that exception propagates out of the constructor.
            return new CultureInfo(tLID);
        }

        /// <summary>
        /// Finds the name of the XV executable in the installation folder.
        /// </summary>
        /// <returns></returns>
        private string GetExeName()
        {
            string tInstallDir = InstallDir;
            // Candidates are tried in this order and the first executable present wins; the name
            // is returned without the .exe extension, and null is returned when none exists.
            string[] tNames = { "sisXV", "BaslerViewer", "DP2-AOU", "EPview", "LCmicro", "StreamView", "xvViewer" };

            foreach (var tName in tNames)
            {
                if (File.Exists(Path.Combine(tInstallDir, tName + ".exe")))
                {
                    return tName;
                }
            }

            return null;
        }

        private string GetFolderName()
        {
            // Relies on the constructor having trimmed trailing separators, because
            // Path.GetFileName of a path ending in a backslash is an empty string.
            return Path.GetFileName(InstallDir);
        }

        /// <summary>
        /// Builds the IniFile path by using the SettingsSubfolder and ExeName.
        /// </summary>
        /// <returns></returns>
        private string GetIniFile()
        {
            string tCommonApplicationData = GetCommonFolder();
            string tName = this.GetExeName() + ".ini";

            return Path.Combine(tCommonApplicationData, tName);
        }

        /// <summary>
        /// Reads an ini file for the Logo dll name.
        /// </summary>
        /// <returns>Logo dll name or null on errors.</returns>
        private string GetLogoDll()
        {
            string tLogoName = GetSisXVIniValue("System", "Logo-Name", null);
            return tLogoName;
        }

        private int GetLogStoragePeriod()
        {
            int tDefaultStoragePeriodInDays = 28;

            string tCommonApplicationData = GetCommonFolder();
            string tName = "Log.ini";
            // Log.ini is read from the same common folder as the application ini.
            string tIniFile = Path.Combine(tCommonApplicationData, tName);

            char[] sb = new char[512];
            // The API fills the buffer with section names, each ended by a null character, and a
            // second null marks the end of the list.
            int len = GetPrivateProfileSectionNames(sb, 512, tIniFile);

            List<string> tList = new List<string>();
            // Splits the buffer at each null. For the content 'A\0B\0\0' the first pass adds 'A'
            // and moves i to 1; the loop step moves i to 2, where 'B' is added. Because the next
            // null, at 4, directly follows the one at 3, i is set to sb.Length, which ends the
            // loop.
            for (int i = 0; i < sb.Length; i++)
            {
                int index = Array.FindIndex(sb, i, element => element.Equals('\0'));
                int strCount = index - i;
                char[] subStr = new char[strCount];
                Array.Copy(sb, i, subStr, 0, strCount);

                tList.Add(new string(subStr));
                i = index;
                index = Array.FindIndex(sb, i + 1, element => element.Equals('\0'));
                if (i + 1 == index)
                    i = sb.Length;
            }

            // Sections are tried in file order, and the first one whose MaximumStoragePeriodInDays
            // parses as an integer wins; sb can be reused because the names were already copied
            // into tList.
            foreach (string item in tList)
            {
                len = GetPrivateProfileString(item, "MaximumStoragePeriodInDays", "", sb, 512, tIniFile);
                // Uses the same truncation limit as GetSisXVIniValue: only lengths from 1 to 509
                // are read.
                if (len > 0 && len < 510)
                {
                    string tPeriod = new string(sb, 0, len);
                    try
                    {
                        // A non-numeric or out-of-range value throws here and is swallowed, so the
                        // search moves on to the next section.
                        return Convert.ToInt32(tPeriod);
                    }
                    catch
                    {
                        // To not do anything
                    }
                }
            }

            return tDefaultStoragePeriodInDays;
        }

        #endregion
        #region Public Methods
        public XVInfo(string InstallDir)
        {
            // Trailing slashes, backslashes and spaces are stripped and the path is made absolute,
            // so the folder-name lookup and the registry comparison both see the same normalised
            // form.
            char[] tTrimChar = { '/', '\\', ' ' };
            this.InstallDir = Path.GetFullPath(InstallDir.TrimEnd(tTrimChar));
            // InstallDir must be assigned before this point, because every getter below builds its
            // paths from it. ApplicationCulture and ApplicationLanguage both read GUI/AppLanguage
            // with the same 1033 fallback.
            ApplicationCulture = GetCultureInfo();
            ApplicationLanguage = GetApplicationLanguage();
            ApplicationName = GetApplicationName();
            CommonFolder = GetCommonFolder();
            ExeName = GetExeName();
            FolderName = GetFolderName();
            IniFile = GetIniFile();
            LogoDll = GetLogoDll();
            LogStoragePeriod = GetLogStoragePeriod();
            // When no registry entry matches, PackageName, PackageNumber and Solutions stay null.
            XVRegistryInfo XVRegistryInfo = new XVRegistryInfo(this.InstallDir);
            PackageName = XVRegistryInfo.PkgName;
            PackageNumber = XVRegistryInfo.WPDNo;
            Solutions = XVRegistryInfo.Solutions;
        }

        private class XVRegistryInfo
        {
            public string Date { get; private set; }
            public string InstallDir { get; private set; }
            public string PackageCode { get; private set; }
            public string PkgName { get; private set; }
            public string ProductCode { get; private set; }
            public string Solutions { get; private set; }
            public string Time { get; private set; }
            public string UpgradeCode { get; private set; }
            public string WPDNo { get; private set; }

            /// <summary>
            /// Returns true at the first product entry whose InstallDir matches and copies that
            /// entry's values; values missing from the entry become empty strings.
            /// </summary>
            private bool FindRegistryInformation(string InstallDir, string keyName)
            {
                // Opens the registry view that matches the process bitness, so a 32-bit process
                // searches the 32-bit view.
                RegistryView archView = System.Environment.Is64BitProcess ? RegistryView.Registry64 : RegistryView.Registry32;
                using (RegistryKey tCTEU = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, archView))
                using (RegistryKey tSoftwareKey = tCTEU.OpenSubKey(keyName))
                {
                    if (tSoftwareKey != null)
                    {
                        string[] tNames = tSoftwareKey.GetSubKeyNames();

                        // The key is searched two levels deep: each child key is opened, and each
                        // of its children is checked for an InstallDir value.
                        foreach (var tName in tNames)
                        {
                            using (RegistryKey tSubKey = tSoftwareKey.OpenSubKey(tName))
                            {
                                foreach (var tSubName in tSubKey.GetSubKeyNames())
                                {
                                    RegistryKey tSubSubKey = tSubKey.OpenSubKey(tSubName);
                                    object tValue = tSubSubKey.GetValue("InstallDir");
                                    if (tValue != null)
                                    {
                                        char[] tTrimChar = { '/', '\\', ' ' };
                                        // The stored path is normalised exactly like the
                                        // constructor's argument, and the comparison ignores case,
                                        // so 'C:\App\' in the registry matches 'C:\app' passed in.
                                        string tInstallDir = Path.GetFullPath(tValue.ToString().TrimEnd(tTrimChar));

                                        if (tInstallDir.Equals(InstallDir, StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            // Update values
                                            this.InstallDir = tInstallDir;
                                            Date = tSubSubKey.GetValue("Date", "").ToString();
                                            PackageCode = tSubSubKey.GetValue("PackageCode", "").ToString();
                                            PkgName = tSubSubKey.GetValue("PkgName", "").ToString();
                                            // The product code is the name of the matching subkey,
                                            // not a value stored inside it.
                                            ProductCode = tSubName.ToString();
                                            Solutions = tSubSubKey.GetValue("Solutions", "").ToString();
                                            Time = tSubSubKey.GetValue("Time", "").ToString();
                                            UpgradeCode = tSubSubKey.GetValue("UpgradeCode", "").ToString();
                                            WPDNo = tSubSubKey.GetValue("WPDNo", "").ToString();

                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return false;
            }

            public XVRegistryInfo(string InstallDir)
            {
                // The key named RegKey is searched first, and RegKeyCalrefen is searched only when
                // RegKey yields no match.
                if (!FindRegistryInformation(InstallDir, Company.RegKey))
                {
                    FindRegistryInformation(InstallDir, Company.RegKeyCalrefen);
                }
            }
        }
        #endregion
    }
}
