/*
 * A progress window that stays open until the caller sets Completed to true. On load, the Close
 * command is removed from its system menu, which also disables the title-bar close button. Any
 * other close attempt, including a call to Close, is cancelled while Completed is false. Assigning
 * ParentWindow centers the window over that parent, and Message writes its text straight to the
 * label.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace LogExporter
{
    /// <summary>
    /// ProgressWindow.xaml の相互作用ロジック
    /// </summary>
    /// <remarks>
    /// 閉じるボタンを無効化する対応記録
    /// http://social.microsoft.com/Forums/ja-jp/f5fd961c-2f1e-45a8-be57-b7808ab117cb/wpf-close-button-disable-4
    /// P/Invoke http://msdn.microsoft.com/ja-jp/library/aa984839(v=vs.71).aspx
    /// </remarks>
    public partial class ProgressWindow : Window
    {
        /// <summary>
        /// This flag is read by OnClosing. It must be set to true before Close is called, or the
        /// close is cancelled.
        /// </summary>
        private bool _completed;

        private string _message;

        private Window _parent;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint RemoveMenu(IntPtr hMenu, uint nPosition, uint wFlags);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong", SetLastError = true)]
        private static extern int SetWindowLongPtr(IntPtr hWnd, int nIndex, int dwNewLong);

        public bool Completed
        {
            get
            {
                return _completed;
            }
            set
            {
                _completed = value;
            }
        }

        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
                // The label is updated directly rather than through a binding, so this setter
                // needs InitializeComponent to have run first.
                labelMessage.Content = value;
            }
        }

        public Window ParentWindow
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
                // The window is centered using Width and Height, so both windows need explicit
                // sizes. For example, a parent with Left 100 and Width 800 has its center at 500,
                // and a 300-wide window is then placed at Left 350.
                double l = _parent.Left + (_parent.Width / 2.0);
                double t = _parent.Top + (_parent.Height / 2.0);
                this.Left = l - (this.Width / 2.0);
                this.Top = t - (this.Height / 2.0);
            }
        }

        public ProgressWindow()
        {
            this.Loaded += new RoutedEventHandler(ProgressWindow_Loaded);
            InitializeComponent();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // The base handler runs first, and then cancellation is decided only by _completed,
            // which overrides any value the base handler or other handlers set.
            e.Cancel = !_completed;
        }

        private void ProgressWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded runs after the native window exists, so the handle is valid here.
            WindowInteropHelper wih = new WindowInteropHelper(this);
            IntPtr hMenu = GetSystemMenu(wih.Handle, false);

            // SC_CLOSE is the system-command identifier for Close. Passing flags 0 makes
            // RemoveMenu look the item up by command rather than by position.
            const uint SC_CLOSE = 0xF060;

            RemoveMenu(hMenu, SC_CLOSE, 0);
        }
    }
}
