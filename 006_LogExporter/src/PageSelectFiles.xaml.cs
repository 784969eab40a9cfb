/*
 * The wizard's last page: the filtered files with their selection, sizes and dates, sortable by
 * column, the archive path with its estimated size and the free space. Its Back, Next (start
 * export) and Cancel buttons raise SomethingHappened like the other pages.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace LogExporter
{
    public partial class PageSelectFiles : Page
    {
        private GridViewColumnHeader _sortColumn;
        private SortAdorner _sortAdorner;

        public PageSelectFiles()
        {
            InitializeComponent();
        }

        public event EventHandler SomethingHappened;

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            SomethingHappened?.Invoke(this, e);
        }

        private void Browse_Click(object sender, RoutedEventArgs e)
        {
            var model = (AppViewModel)DataContext;
            var dialog = new Microsoft.Win32.SaveFileDialog
            {
                FileName = System.IO.Path.GetFileName(model.Path),
                InitialDirectory = System.IO.Path.GetDirectoryName(model.Path),
                DefaultExt = ".zip",
                Filter = "Zip|*.zip"
            };
            if (dialog.ShowDialog() != true)
            {
                return;
            }
            if (dialog.FileName.Length >= Win32API.MAX_PATH)
            {
                MessageBox.Show(model.StringsForApp.ErrorPathTooLong, Title, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            model.Path = dialog.FileName;
        }

        // Selected does not notify, so the estimated size is read again after each tick.
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            BindingOperations.GetMultiBindingExpression(textEstimatedSize, TextBlock.TextProperty)?.UpdateTarget();
        }

        private void ColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            var column = (GridViewColumnHeader)sender;
            var direction = ListSortDirection.Ascending;
            if (_sortColumn != null)
            {
                AdornerLayer.GetAdornerLayer(_sortColumn).Remove(_sortAdorner);
                listViewFiles.Items.SortDescriptions.Clear();
                if (_sortColumn == column && _sortAdorner.Direction == ListSortDirection.Ascending)
                {
                    direction = ListSortDirection.Descending;
                }
            }
            _sortColumn = column;
            _sortAdorner = new SortAdorner(column, direction);
            AdornerLayer.GetAdornerLayer(column).Add(_sortAdorner);
            listViewFiles.Items.SortDescriptions.Add(new SortDescription((string)column.Tag, direction));
        }
    }
}
