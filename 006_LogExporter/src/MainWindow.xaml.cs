/*
 * Drives a wizard in a NavigationWindow. Depending on the view model's RecoveryMode it opens on
 * the recovery page or the date page, then moves to file selection and finally builds the zip
 * archive. Each page is created on first use, shares the window's AppViewModel DataContext, and
 * reports button clicks through its SomethingHappened event. The handlers tell buttons apart by
 * the clicked control's Name: _Cancel, _Next, or otherwise Back. Cancelling and finishing end the
 * application via Application.Current.Shutdown with an exit code chosen per page and outcome.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Navigation;

namespace LogExporter
{
    /// <inheritdoc />
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : NavigationWindow
    {
        public bool RecoveryMode { get; set; }

        public MainWindow()
        {
            InitializeComponent();
        }

        #region Navigation Control
        private PageRecoveryMode _pageRecoveryMode;
        /// <summary>
        /// Creates the page only once, so returning to it reuses the same instance and its state.
        /// </summary>
        private void InitPageRecoveryMode()
        {
            if (_pageRecoveryMode == null)
            {
                _pageRecoveryMode = new PageRecoveryMode();
                _pageRecoveryMode.DataContext = DataContext;
                _pageRecoveryMode.SomethingHappened += pageRecoveryMode_SomethingHappened;
                _pageRecoveryMode.Title = Title;
            }
        }
        private PageSelectFiles _pageSelectFiles;
        private void InitPageSelectFiles()
        {
            if (_pageSelectFiles == null)
            {
                _pageSelectFiles = new PageSelectFiles();
                _pageSelectFiles.DataContext = DataContext;
                _pageSelectFiles.SomethingHappened += pageSelectFiles_SomethingHappened;
                _pageSelectFiles.Title = Title;
            }
        }
        private PageSelectDateTime _pageSelectDateTime = null;
        private void InitPageSelectDateTime()
        {
            if (_pageSelectDateTime == null)
            {
                _pageSelectDateTime = new PageSelectDateTime();
                _pageSelectDateTime.DataContext = DataContext;
                _pageSelectDateTime.SomethingHappened += pageSelectDateTime_SomethingHappened;
            }
        }
        #endregion

        private void Load_Completed_Event_Handler(object sender, NavigationEventArgs args)
        {
        }

        private void pageRecoveryMode_SomethingHappened(object sender, EventArgs e)
        {
            // Only exact RoutedEventArgs, as forwarded from a page's button click, are handled,
            // and the button's Name chooses the action.
            if (e.GetType().Equals(typeof(RoutedEventArgs)))
            {
                string strButtonName = ((System.Windows.Controls.Button)((RoutedEventArgs)e).OriginalSource).Name;
                if (strButtonName.Equals("_Cancel"))
                {
                    Application.Current.Shutdown(110);
                    Close();
                }
                else if (strButtonName.Equals("_Next"))
                {
                    InitPageSelectDateTime();
                    Navigate(_pageSelectDateTime);
                }
            }
        }
        /// <summary>
        /// Date page handler: Cancel ends the application, Next moves to file selection and Back
        /// returns to the recovery page.
        /// </summary>
        private void pageSelectDateTime_SomethingHappened(object sender, EventArgs e)
        {
            if (e.GetType().Equals(typeof(RoutedEventArgs)))
            {
                var _model = (AppViewModel)DataContext;
                string strButtonName = ((System.Windows.Controls.Button)((RoutedEventArgs)e).OriginalSource).Name;
                if (strButtonName.Equals("_Cancel"))
                {
                    Application.Current.Shutdown(110);
                    Close();
                }
                else if (strButtonName.Equals("_Next"))
                {
                    // Clamps the day count before leaving the page; for example, Days 40 with
                    // MaxRange 30 becomes 30.
                    if (_model.Days > _model.MaxRange)
                    {
                        _model.Days = _model.MaxRange;
                    }
                    InitPageSelectFiles();
                    Navigate(_pageSelectFiles);
                }
                else
                {
                    // _Backの場合のみ
                    if (_model.RecoveryMode)
                    {
                        InitPageRecoveryMode();
                        Navigate(_pageRecoveryMode);
                    }
                }
            }
        }
        /// <summary>
        /// File page handler: Cancel ends the application, Next exports the archive, and Back
        /// returns to the date page, which already exists because this page is only reached from
        /// it.
        /// </summary>
        private void pageSelectFiles_SomethingHappened(object sender, EventArgs e)
        {
            if (e.GetType().Equals(typeof(RoutedEventArgs)))
            {
                string strButtonName = ((System.Windows.Controls.Button)((RoutedEventArgs)e).OriginalSource).Name;
                if (strButtonName.Equals("_Cancel"))
                {
                    Application.Current.Shutdown(112);
                    Close();
                }
                else if (strButtonName.Equals("_Next"))
                {
                    var _model = (AppViewModel)DataContext;

                    // MUST BE Writable.
                    if (!ZipFileCreator.IsPathWritable(System.IO.Path.GetDirectoryName(_model.Path)))
                    {
                        MessageBox.Show(
                            string.Format(_model.StringsForApp.ErrorWriteToFolder, _model.Path),
                            Title,
                            MessageBoxButton.OK,
                            MessageBoxImage.Hand);
                        return;
                    }
                    _pageSelectFiles.Cursor = System.Windows.Input.Cursors.Wait;
                    // The window is hidden while the progress dialog runs, and the wait cursor set
                    // just before is restored afterwards whatever the result.
                    Hide();
                    int res = ZipFileCreator.CreateZipArchiveAndShowProgressDialog(_model.LogFileList, _model.Path, Title, _model.StringsForApp.ProgressMessage, Icon, this);
                    // A result of 0 ends the application with exit code 0. A result of -1 means
                    // the target ran out of space, so an error is shown before the window returns.
                    // A result of 1 (cancelled), or any other value, just shows the window again.
                    switch (res)
                    {
                        case 0: // Proccess Done Successfully!
                            Application.Current.Shutdown(0);
                            Close();
                            break;
                        case -1: // Error (Not Enough Space)
                            MessageBox.Show(
                                this,
                                _model.StringsForApp.ErrorNotEnoughSpace,
                                Title,
                                MessageBoxButton.OK,
                                MessageBoxImage.Hand);
                            Show();
                            break;
                        case 1: // Proccess Cancelled!
                        default:
                            Show();
                            break;
                    }
                    _pageSelectFiles.Cursor = System.Windows.Input.Cursors.Arrow;
                }
                else
                {
                    // _Backの場合のみ
                    Navigate(_pageSelectDateTime);
                }
            }
        }


        /// <summary>
        /// Closing the window by any means requests shutdown with exit code 111.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Application.Current.Shutdown(111);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var _model = (AppViewModel)DataContext;
            // Raising Topmost and immediately clearing it brings the window to the front without
            // leaving it always on top.
            Activate();
            Topmost = true;  // important
            Topmost = false; // important
            Focus();         // important
            // The view model's RecoveryMode picks the first page.
            if (_model.RecoveryMode)
            {
                InitPageRecoveryMode();
                Navigate(_pageRecoveryMode);
            }
            else
            {
                InitPageSelectDateTime();
                Navigate(_pageSelectDateTime);
            }
        }
    }
}
