/*
 * Holds the wizard's bindable state. Setting the full log list or any date-selection property
 * (IsRange, Days, DayStart, DayEnd) re-runs FilterFileList, which publishes the matching entries
 * through LogFileList. Choosing a Unit rewrites the currency symbol of the shared CustomLanguage,
 * so sizes shown through that culture's currency format pick up the new unit text. The constructor
 * writes backing fields directly, so no filtering or notification happens until a property is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LogExporter
{
    public class AppViewModel : ViewModelBase
    {
        private BitmapSource _banner;
        private bool _isrange;
        private bool _recoveryMode;

        private CustomLanguage _customLanguage;

        private DateTime _dayend;
        private DateTime _daystart;
        private ImageSource _icon;
        private int _days;
        private int _maxrange;
        private int _minrange;

        /// <summary>
        /// _lfe_all holds every discovered entry. _lfe_filtered is always derived from it by
        /// FilterFileList and is never edited directly.
        /// </summary>
        private List<LogFileEntry> _lfe_all;
        private List<LogFileEntry> _lfe_filtered;
        private string _orig_path;
        private string _path;
        private string _unitstringformat;

        private StringDictionary _sd;
        private UnitSize _unit;

        public BitmapSource Banner
        {
            get
            {
                return this._banner;
            }
            set
            {
                base.SetProperty<BitmapSource>(ref this._banner, value, "Banner");
            }
        }
        public CustomLanguage CustomLanguage
        {
            get
            {
                return _customLanguage;
            }
            set
            {
                base.SetProperty(ref _customLanguage, value, "CustomLanguage");
            }
        }

        public DateTime DayEnd
        {
            get
            {
                return _dayend;
            }
            set
            {
                base.SetProperty(ref _dayend, value, "DayEnd");
                // Filtering runs after SetProperty so that it reads the value just stored; the
                // same holds for Days, DayStart and IsRange.
                this.FilterFileList();
            }
        }

        public int Days
        {
            get
            {
                return _days;
            }
            set
            {
                base.SetProperty(ref _days, value, "Days");
                this.FilterFileList();
            }
        }

        public DateTime DayStart
        {
            get
            {
                return _daystart;
            }
            set
            {
                base.SetProperty(ref _daystart, value, "DayStart");
                this.FilterFileList();
            }
        }

        public ImageSource Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                base.SetProperty(ref _icon, value, "Icon");
            }
        }

        public bool IsRange
        {
            get
            {
                return _isrange;
            }
            set
            {
                base.SetProperty(ref _isrange, value, "IsRange");
                this.FilterFileList();
            }
        }

        /// <summary>
        /// Returns the XmlLanguage built by CustomLanguage, whose specific culture is the custom
        /// culture itself, so binding an element's Language to it applies the two-digit date
        /// patterns and the unit-suffixed currency format.
        /// </summary>
        public XmlLanguage Language
        {
            get
            {
                return _customLanguage.Language;
            }
            private set
            {

            }
        }

        public List<LogFileEntry> LogFileList
        {
            get
            {
                return _lfe_filtered;
            }
            set
            {
                base.SetProperty(ref _lfe_filtered, value, "LogFileList");
            }
        }

        public List<LogFileEntry> LogFileListAll
        {
            get
            {
                return _lfe_all;
            }
            set
            {
                base.SetProperty(ref _lfe_all, value, "LogFileListAll");
                this.FilterFileList();
            }
        }

        public int MaxRange
        {
            get
            {
                return _maxrange;
            }
            set
            {
                base.SetProperty(ref _maxrange, value, "MaxRange");
            }
        }

        public DateTime MinDate
        {
            get
            {
                // With the default _maxrange of 99, this is 98 days before now, so the window
                // counting today spans 99 days.
                return DateTime.Now.AddDays(-(_maxrange - 1));
            }
        }

        public int MinRange
        {
            get
            {
                return _minrange;
            }
            set
            {
                base.SetProperty(ref _minrange, value, "MinRange");
            }
        }

        public DateTime Now
        {
            get
            {
                return DateTime.Now;
            }
        }

        public string OriginalPath
        {
            get
            {
                return _orig_path;
            }
            set
            {
                base.SetProperty(ref _orig_path, value, "OriginalPath");
            }
        }

        public string Path
        {
            get
            {
                return _path;
            }
            set
            {
                base.SetProperty(ref _path, value, "Path");
            }
        }

        public string PropertyStringFormat
        {
            get
            {
                // Produces a format string such as "{0} " plus the localized unit label, rebuilt
                // on each read from the current Unit.
                return "{0} " + Unit.ToUnitString();
            }
            private set
            {
                base.SetProperty(ref _unitstringformat, value, "PropertyStringFormat");
            }
        }

        public bool RecoveryMode
        {
            get
            {
                return _recoveryMode;
            }
            set
            {
                base.SetProperty(ref _recoveryMode, value, "RecoveryMode");
            }
        }

        public StringDictionary StringsForApp
        {
            get
            {
                return this._sd;
            }
            set
            {
                base.SetProperty(ref this._sd, value, "StringsForApp");
            }
        }

        public UnitSize Unit
        {
            get
            {
                return _unit;
            }
            set
            {
                base.SetProperty(ref _unit, value, "Unit");
                if (_customLanguage != null) {
                    // The existing culture's NumberFormat is changed in place, so every binding
                    // that formats through CustomLanguage sees the new unit text the next time it
                    // formats.
                    _customLanguage.NumberFormat.CurrencySymbol = _unit.ToUnitString();
                    base.OnPropertyChanged("CustomLanguage");
                    base.OnPropertyChanged("Language");
                    base.OnPropertyChanged("PropertyStringFormat");
                }
            }
        }

        /// <summary>
        /// Computes an inclusive window of whole days and keeps the entries whose Modified time
        /// falls inside it. In range mode the window runs from DayStart at 00:00:00 to DayEnd at
        /// 23:59:59. Otherwise it runs from midnight Days days ago to the end of today; for
        /// example, Days = 1 keeps everything modified since midnight yesterday. If the full list
        /// is null, the method returns and LogFileList keeps its previous value.
        /// </summary>
        private void FilterFileList()
        {
            DateTime date1 = new DateTime();
            DateTime date2 = new DateTime();
            List<LogFileEntry> fileList = new List<LogFileEntry>();

            if (this._lfe_all == null) {
                return;
            }

            if (this._isrange)
            {
                date2 = new DateTime(_dayend.Year, _dayend.Month, _dayend.Day, 23, 59, 59);
                date1 = new DateTime(_daystart.Year, _daystart.Month, _daystart.Day, 0, 0, 0);
            }
            else
            {
                DateTime now = DateTime.Now;
                DateTime dayInPast;
                try
                {
                    // AddDays throws when the result would fall before DateTime.MinValue. The
                    // catch clamps the start to MinValue, so a very large Days value keeps every
                    // dated file.
                    dayInPast = now.AddDays(-_days);
                }
                catch
                {
                    dayInPast = DateTime.MinValue;
                }
                date2 = new DateTime(now.Year, now.Month, now.Day, 23, 59, 59);
                date1 = new DateTime(dayInPast.Year, dayInPast.Month, dayInPast.Day, 0, 0, 0);
            }
            foreach (LogFileEntry item in this._lfe_all)
            {
                // Names containing this fixed GUID string, compared without regard to case, are
                // kept whatever their modification date.
                bool flag = item.Name.IndexOf("{68C6F691-8D8D-4462-91A5-05666D0C1A72}", StringComparison.InvariantCultureIgnoreCase) > -1;
                if ((item.Modified.CompareTo(date1) >= 0 && item.Modified.CompareTo(date2) <= 0) | flag)
                {
                    fileList.Add(item);
                }
            }
            // A new list is assigned through the property rather than changed in place, so a
            // change notification is raised for LogFileList.
            LogFileList = fileList;
        }

        /// <summary>
        /// Looks for a PNG next to the entry executable with the same base name; for example, a
        /// banner file beside an executable named app.exe would be app.png. Any failure while
        /// loading it is swallowed, and the banner embedded in the assembly's resources is
        /// converted to a BitmapSource instead.
        /// </summary>
        private BitmapSource GetBannerImage()
        {
            string assemblyLocation = Assembly.GetEntryAssembly().Location;
            string assemblyFilename = System.IO.Path.GetFileNameWithoutExtension(assemblyLocation);
            const string fileExt = ".png";
            string fileLocation = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(assemblyLocation), (assemblyFilename + fileExt));
            if (File.Exists(fileLocation))
            {
                try
                {
                    BitmapImage bitmapImage = new BitmapImage(new Uri(fileLocation));

                    if (bitmapImage != null)
                    {
                        return bitmapImage;
                    }
                }
                catch { }
            }

            IntPtr hBitmap = Properties.Resources.MinozaHeader.GetHbitmap();
            try
            {
                return System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                   hBitmap,
                   IntPtr.Zero,
                   Int32Rect.Empty,
                   BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                DeleteObject(hBitmap);
            }
        }

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Defaults: the last 30 days in period mode, a picker limited to 1 through 99 days, KB
        /// units, and an English (United States) culture whose currency symbol is the localized KB
        /// label.
        /// </summary>
        public AppViewModel()
        {
            this._banner = this.GetBannerImage();
            this._days = 30;
            this._daystart = DateTime.Now.AddDays(-_days);
            this._dayend = DateTime.Now;
            this._isrange = false;
            this._maxrange = 99;
            this._minrange = 1;
            this._recoveryMode = false;
            this._sd = new StringDictionary();
            this._unit = UnitSize.KB;

            // カルチャ
            this._customLanguage = new CustomLanguage(1033, this._unit.ToUnitString());
        }
    }
}
