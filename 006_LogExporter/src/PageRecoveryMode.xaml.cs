/*
 * The Back, Next and Cancel buttons all raise the single SomethingHappened event, passing this
 * page as the sender, so the handler must tell the buttons apart by using the routed event
 * arguments.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace LogExporter
{
    /// <summary>
    /// Interaction logic for PageRecoveryMode.xaml
    /// </summary>
    public partial class PageRecoveryMode : Page
    {
        public PageRecoveryMode()
        {
            InitializeComponent();
        }

        public event EventHandler SomethingHappened;

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            SomethingHappened?.Invoke(this, e);
        }
    }
}
