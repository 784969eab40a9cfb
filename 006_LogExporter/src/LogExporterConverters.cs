/*
 * Value converters and an adorner for the WPF views. One maps a bool to and from a RadioButton's
 * IsChecked. Two turn a byte count into rounded, culture-formatted text with a unit suffix for
 * footers. The adorner draws a sort-direction triangle on a header. The two size converters follow
 * the same steps: divide the byte count by the UnitSize's integer value, round half away from
 * zero, format with no decimals, then append ToUnitString().
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.ComponentModel;
using System.IO;

namespace LogExporter
{
    /// <inheritdoc cref="IValueConverter" />
    /// <summary>
    /// IsCheckedプロパティのBool値とRadioButtonのバインディング用コンバータ
    /// </summary>
    public class BoolRadioConverter : IValueConverter
    {
        /// <summary>
        /// When true, the bound bool is negated on the way in, and a checked button writes back
        /// false instead of true.
        /// </summary>
        public bool Inverse { get; set; } // 反転するか

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var val = (bool)value;
            return Inverse ? !val : val;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An unchecked RadioButton returns null rather than a bool; only the checked one
            // writes back its value, so two buttons bound with opposite Inverse settings together
            // set one bool.
            if ((bool)value == false)
            {
                return null;
            }
            return !Inverse;
        }
    }

    /// <inheritdoc cref="IMultiValueConverter" />
    /// <summary>
    /// ファイルリストの合計サイズをDataGridのフッタに表示するコンバータ
    /// </summary>
    public class ListToSizeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // 1st: Check need to convert.
            if (values[0] == null)
                return values[0]; //Dependecy Property Value Uninitialized. Just Return null.

            // Expects the entry list and a UnitSize; any other shape of input yields null. Only
            // entries with Selected set count toward the total.
            if (values.Length >= 2 && (values[0] is List<LogFileEntry>) && (values[1] is UnitSize))
            {
                long sum = 0;
                // The input value should be checked to ensure that the value cast will work.
                var list = (List<LogFileEntry>)values[0];
                foreach (LogFileEntry item in list)
                {
                    if (item.Selected) sum += item.Estimation; // サイズを加算
                }
                var unit_size = (UnitSize)values[1];
                // Example: selected estimations totalling 1,572,864 with a unit whose integer
                // value is 1024 give 1536.0, formatted as "1,536" in an English culture before the
                // suffix is added; a result such as 2.5 rounds to 3.
                double dblsum = (double)sum / (int)unit_size;
                dblsum = Math.Round(dblsum, MidpointRounding.AwayFromZero);
                var str_size = dblsum.ToString("N0", culture);
                return $"{str_size} {unit_size.ToUnitString()}";
            }

            return null;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <inheritdoc cref="IMultiValueConverter" />
    /// <summary>
    /// 選択したパスのボリューム残容量をフッタに表示するコンバータ
    /// </summary>
    public class PathToDiskSpaceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // 1st: Check need to convert.
            if (values[0] == null)
                return null; //Dependecy Property Value Uninitialized. Just Return null.

            // The first value is a path; its root drive is looked up to read the free space
            // available to the current user.
            if (values.Length >= 2 && (values[0] is string) && (values[1] is UnitSize))
            {
                // The input value should be checked to ensure that the value cast will work.
                long free;
                try
                {
                    var dir = new DriveInfo(Path.GetPathRoot((string)values[0]));
                    free = dir.AvailableFreeSpace;
                }
                catch (Exception ex) when (ex is ArgumentException || ex is IOException || ex is UnauthorizedAccessException)
                {
                    return null;
                }
                var unit_size = (UnitSize)values[1];
                double dblfree = (double)free / (int)unit_size;
                dblfree = Math.Round(dblfree, MidpointRounding.AwayFromZero);
                var str_free = dblfree.ToString("N0", culture);
                return $"{str_free} {unit_size.ToUnitString()}";
            }
            return null;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }


    /// <inheritdoc />
    /// <summary>
    /// ListViewのカラムをソートする際にソート済みヘッダーに矢印を表示するためのクラス
    /// </summary>
    public class SortAdorner : Adorner
    {
        public ListSortDirection Direction { get; private set; }
        public SortAdorner(UIElement element, ListSortDirection dir) : base(element)
        {
            this.Direction = dir;
        }
        private static readonly Geometry s_ascendingTriangle = Geometry.Parse("M 0 4 L 4 0 L 8 4 Z");
        private static readonly Geometry s_descendingTriangle = Geometry.Parse("M 0 0 L 4 4 L 8 0 Z");
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // Headers narrower than 20 units get no arrow.
            if (AdornedElement.RenderSize.Width < 20)
                return;

            // 描画オブジェクトの座標を変更する命令
            TranslateTransform transform = new TranslateTransform(
                AdornedElement.RenderSize.Width - 15,
                (AdornedElement.RenderSize.Height - 5) / 2) { };
            // 変更を適用させる(Popするまでの、)
            drawingContext.PushTransform(transform);

            // The ascending shape points up and the descending shape points down, both 8 units
            // wide.
            Geometry geometry = s_ascendingTriangle;
            if (this.Direction == ListSortDirection.Descending)
                geometry = s_descendingTriangle;

            // Filled black with no outline pen; the Pop that follows undoes the pushed transform
            // so later drawing on this context is not shifted.
            drawingContext.DrawGeometry(Brushes.Black, null, geometry);

            // 変更を終了
            drawingContext.Pop();
        }
    }
}
