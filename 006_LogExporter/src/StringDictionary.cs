/*
 * Holds every localized text the wizard binds to, as one settable property per label, button,
 * tooltip and error message. GetStringsFromResourceManager fills them from the shared resource
 * manager using the thread's current UI culture. Each property is read by key, and nothing
 * notifies listeners when a property changes, so bindings see the values only if the object is
 * filled before it is bound or is assigned again.
 */
namespace LogExporter
{
    /// <summary>
    /// Plain property bag. It is created empty, and its properties stay null until
    /// GetStringsFromResourceManager runs.
    /// </summary>
    public class StringDictionary
    {
        public StringDictionary()
        {
        }
        public string Caption { get; set; }
        /// <summary>
        /// ZipMessage and SelectRangeInfo are not set by GetStringsFromResourceManager, so they
        /// keep whatever value a caller assigns.
        /// </summary>
        public string ZipMessage { get; set; }
        public string SelectRangeInfo { get; set; }
        public string PageRecoveryModeMessage { get; set; }
        public string PageRecoveryModeTitle { get; set; }
        public string PageSelectDateTimeTitle { get; set; }
        public string PageSelectDateTimeMessage { get; set; }
        public string PageSelectDateTimeRadioPeriod { get; set; }
        public string PageSelectDateTimeRadioRange { get; set; }
        public string PageSelectDateTimeDays { get; set; }
        public string PageSelectDateTimeStart { get; set; }
        public string PageSelectDateTimeEnd { get; set; }
        /// <summary>
        /// PageSelectFilesModified, PageSelectFilesName and PageSelectFilesSize read the same keys
        /// as the three PageSelectFilesHeader properties, so each pair always holds identical text.
        /// </summary>
        public string PageSelectFilesModified { get; set; }
        public string PageSelectFilesName { get; set; }
        public string PageSelectFilesSize { get; set; }
        public string PageSelectFilesTitle { get; set; }
        public string PageSelectFilesMessage { get; set; }
        public string PageSelectFilesDestination { get; set; }
        public string PageSelectFilesEstimatedSize { get; set; }
        public string PageSelectFilesAvailableSpace { get; set; }
        public string PageSelectFilesBrowse { get; set; }
        public string PageSelectFilesHeaderName { get; set; }
        public string PageSelectFilesHeaderSize { get; set; }
        public string PageSelectFilesHeaderDateModified { get; set; }
        public string Next { get; set; }
        public string Back { get; set; }
        public string Cancel { get; set; }
        public string StartExport { get; set; }
        public string NextToolTip { get; set; }
        public string BackToolTip { get; set; }
        public string CancelToolTip { get; set; }
        public string StartExportToolTip { get; set; }
        public string PageSelectFilesBrowseToolTip { get; set; }
        public string ProgressMessage { get; set; }
        public string Success { get; set; }
        public string ErrorNotEnoughSpace { get; set; }
        public string ErrorPathTooLong { get; set; }
        public string ErrorWriteToFolder { get; set; }

        /// <summary>
        /// Every lookup goes through ResourceManager.GetString without a culture argument. The
        /// culture comes from Thread.CurrentUICulture at call time, so Localization.SetLanguage
        /// must run first for the chosen language to take effect. When a key is absent from both
        /// the culture's resources and the fallback resources, the property becomes null rather
        /// than failing.
        /// </summary>
        public void GetStringsFromResourceManager()
        {
            // The caption comes from IDS_CAPTION. If the culture lacks this key, the lookup falls
            // back to parent cultures and then to the neutral resources.
            this.Caption = g_ResourceManager.RMngr.GetString("IDS_CAPTION");
            this.PageRecoveryModeMessage = g_ResourceManager.RMngr.GetString("IDS_RECOVERY_MESSAGE");
            this.PageRecoveryModeTitle = g_ResourceManager.RMngr.GetString("IDS_RECOVERY_TITLE");
            this.PageSelectDateTimeDays = g_ResourceManager.RMngr.GetString("IDS_EXPORT_LAST_DAYS");
            this.PageSelectDateTimeEnd = g_ResourceManager.RMngr.GetString("IDS_EXPORT_RANGE_END");
            this.PageSelectDateTimeMessage = g_ResourceManager.RMngr.GetString("IDS_SELECTDATE_INFO");
            this.PageSelectDateTimeRadioPeriod = g_ResourceManager.RMngr.GetString("IDS_EXPORT_LAST");
            this.PageSelectDateTimeRadioRange = g_ResourceManager.RMngr.GetString("IDS_EXPORT_RANGE");
            this.PageSelectDateTimeStart = g_ResourceManager.RMngr.GetString("IDS_EXPORT_RANGE_START");
            this.PageSelectDateTimeTitle = g_ResourceManager.RMngr.GetString("IDS_SELECTDATE_TITLE");
            this.PageSelectFilesAvailableSpace = g_ResourceManager.RMngr.GetString("IDS_SPACEAVAILABLE");
            this.PageSelectFilesBrowse = g_ResourceManager.RMngr.GetString("IDS_BUTTON_BROWSE");
            this.PageSelectFilesBrowseToolTip = g_ResourceManager.RMngr.GetString("IDS_BUTTON_BROWSE_TOOLTIP");
            this.PageSelectFilesDestination = g_ResourceManager.RMngr.GetString("IDS_DESTINATION");
            this.PageSelectFilesEstimatedSize = g_ResourceManager.RMngr.GetString("IDS_SPACEREQUIRED");
            this.PageSelectFilesHeaderDateModified = g_ResourceManager.RMngr.GetString("IDS_HEADER_DATEMODIFIED");
            this.PageSelectFilesHeaderName = g_ResourceManager.RMngr.GetString("IDS_HEADER_FILENAME");
            this.PageSelectFilesHeaderSize = g_ResourceManager.RMngr.GetString("IDS_HEADER_SIZE");
            this.PageSelectFilesMessage = g_ResourceManager.RMngr.GetString("IDS_SELECTFILES_INFO");
            // This key repeats the one read for PageSelectFilesHeaderDateModified.
            this.PageSelectFilesModified = g_ResourceManager.RMngr.GetString("IDS_HEADER_DATEMODIFIED");
            this.PageSelectFilesName = g_ResourceManager.RMngr.GetString("IDS_HEADER_FILENAME");
            this.PageSelectFilesSize = g_ResourceManager.RMngr.GetString("IDS_HEADER_SIZE");
            this.PageSelectFilesTitle = g_ResourceManager.RMngr.GetString("IDS_SELECTFILES_TITLE");
            this.StartExport = g_ResourceManager.RMngr.GetString("IDS_BUTTON_STARTEXPORT");
            this.StartExportToolTip = g_ResourceManager.RMngr.GetString("IDS_BUTTON_STARTEXPORT_TOOLTIP");
            this.Next = g_ResourceManager.RMngr.GetString("IDS_BUTTON_NEXT");
            this.Back = g_ResourceManager.RMngr.GetString("IDS_BUTTON_BACK");
            this.Cancel = g_ResourceManager.RMngr.GetString("IDS_BUTTON_CANCEL");
            this.NextToolTip = g_ResourceManager.RMngr.GetString("IDS_BUTTON_NEXT_TOOLTIP");
            this.BackToolTip = g_ResourceManager.RMngr.GetString("IDS_BUTTON_BACK_TOOLTIP");
            this.CancelToolTip = g_ResourceManager.RMngr.GetString("IDS_BUTTON_CANCEL_TOOLTIP");
            // These three error texts and the progress and success messages are read here so that
            // the export code can show them without further lookups.
            this.ErrorNotEnoughSpace = g_ResourceManager.RMngr.GetString("IDS_NOTENOUGHSPACE");
            this.ErrorPathTooLong = g_ResourceManager.RMngr.GetString("IDS_ERROR_PATHTOOLONG");
            this.ErrorWriteToFolder = g_ResourceManager.RMngr.GetString("IDS_ERROR_WRITE");
            this.ProgressMessage = g_ResourceManager.RMngr.GetString("IDS_CREATINGZIPARCHIVE");
            this.Success = g_ResourceManager.RMngr.GetString("IDS_SUCCESS");
        }
    }
}
