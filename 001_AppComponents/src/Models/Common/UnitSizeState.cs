/*
 * Immutable snapshot for a unit size editor: whether changes are allowed, the current size mode,
 * the width, height and radius, and an upper limit for each of those three. The constructor takes
 * the three values before the three maxima.
 */
namespace AppComponents.Models.Common
{
    public readonly struct UnitSizeState
    {
        public UnitSizeState(bool allowChange, UnitSizeMode currentMode, double width, double height, double radius, double maxWidth, double maxHeight, double maxRadius)
        {
            AllowChange = allowChange;
            CurrentMode = currentMode;
            Width = width;
            Height = height;
            Radius = radius;
            MaxWidth = maxWidth;
            MaxHeight = maxHeight;
            MaxRadius = maxRadius;
        }

        public bool AllowChange { get; }

        public UnitSizeMode CurrentMode { get; }

        public double Width { get; }

        public double Height { get; }

        public double Radius { get; }

        public double MaxWidth { get; }

        public double MaxHeight { get; }

        public double MaxRadius { get; }
    }
}
