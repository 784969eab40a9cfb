/*
 * Immutable entry of a live AI result: brush, optional count, index, visibility, name and percent.
 */
using System;
using System.Windows.Media;

namespace AppComponents.Models.Measurement
{
    public readonly struct LiveAiResult
    {
        public LiveAiResult(SolidColorBrush color, int? count, int index, bool? isVisible, string name, double? percent)
        {
            Color = color;
            Count = count;
            Index = index;
            IsVisible = isVisible;
            Name = name;
            Percent = percent;
        }

        public SolidColorBrush Color { get; }

        public int? Count { get; }

        public int Index { get; }

        public bool? IsVisible { get; }

        public string Name { get; }

        public double? Percent { get; }

        /// <summary>
        /// Equal only when both colors are non-null and equal and the names match; count, index,
        /// visibility and percent are ignored, and a result with null color is not equal even to
        /// itself.
        /// </summary>
        public bool Equals(LiveAiResult other)
        {
            return other.Name != null
                   && other.Color != null
                   && Color != null
                   && Color.Equals(other.Color)
                   && string.Equals(Name, other.Name);
        }
    }
}
