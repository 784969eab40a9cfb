/*
 * Code-behind for the date-range page. It forwards button clicks to the window through
 * SomethingHappened. It keeps the two date pickers consistent by blacking out days that would put
 * the end before the start or the start after the end.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;

namespace LogExporter
{
    /// <inheritdoc cref="Page" />
    /// <summary>
    /// PageSelectDateTime.xaml の相互作用ロジック
    /// </summary>
    public partial class PageSelectDateTime : Page
    {
        public event EventHandler SomethingHappened;
        List<DateTime> BlackOutDates = new List<DateTime>
        { DateTime.Now.AddDays(-2), DateTime.Now.AddDays(-5) };
        public PageSelectDateTime()
        {
            InitializeComponent();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            SomethingHappened?.Invoke(this, e);
        }
        private void DataPicker_SelectedDateChanged(object sender, RoutedEventArgs e)
        {
            // Picking a start date blocks every end date before it, and every end date after the
            // end picker's DisplayDateEnd (or after now when none is set); a start on the 10th
            // leaves the 10th as the earliest end date.
            if (sender.Equals(datePickerStart))
            {
                var date_from = datePickerStart.SelectedDate ?? datePickerStart.DisplayDate;
                var date_to = datePickerEnd.DisplayDateEnd ?? DateTime.Now;
                datePickerEnd.BlackoutDates.Clear();
                datePickerEnd.BlackoutDates.Add(new CalendarDateRange(DateTime.MinValue, date_from.AddDays(-1))); // except past day
                datePickerEnd.BlackoutDates.Add(new CalendarDateRange(date_to.AddDays(1), DateTime.MaxValue)); // except future day
            }
            if (sender.Equals(datePickerEnd))
            {
                // Picking an end date blocks start dates after it and before DisplayDateStart,
                // falling back to 100 days ago when none is set.
                var date_from = datePickerStart.DisplayDateStart ?? DateTime.Now.AddDays(-100);
                var date_to = datePickerEnd.SelectedDate ?? datePickerEnd.DisplayDate;
                datePickerStart.BlackoutDates.Clear();
                datePickerStart.BlackoutDates.Add(new CalendarDateRange(DateTime.MinValue, date_from.AddDays(-1))); // except past day
                datePickerStart.BlackoutDates.Add(new CalendarDateRange(date_to.AddDays(1), DateTime.MaxValue)); // except future day
            }
        }
    }
}
