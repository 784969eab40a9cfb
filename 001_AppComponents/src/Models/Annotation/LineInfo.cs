/*
 * Immutable line state of a selection, plus a value type that pairs a begin cap style with an end
 * cap style.
 */
namespace AppComponents.Models.Annotation
{
    public readonly struct LineInfo
    {
        public LineInfo(Points? width, DashStyle? dashStyle, LineCapSetting? lineCapStyle, bool canSetLineWidth, bool canSetLineStyle, bool canSetLineCapStyle)
        {
            Width = width;
            DashStyle = dashStyle;
            LineCapStyle = lineCapStyle;
            CanSetLineWidth = canSetLineWidth;
            CanSetLineStyle = canSetLineStyle;
            CanSetLineCapStyle = canSetLineCapStyle;
        }

        /// <summary>
        /// Null means no width was read; this is independent of CanSetLineWidth, which can be true
        /// while Width is null.
        /// </summary>
        public Points? Width { get; }

        public DashStyle? DashStyle { get; }

        /// <summary>
        /// Null either when no caps were read or when the start and end caps are not both
        /// supported.
        /// </summary>
        public LineCapSetting? LineCapStyle { get; }

        /// <summary>
        /// These flags say whether the selection supports each property.
        /// </summary>
        public bool CanSetLineWidth { get; }

        public bool CanSetLineStyle { get; }

        public bool CanSetLineCapStyle { get; }
    }

    public readonly struct LineCapSetting
    {
        public readonly LineCapStyle Begin;
        public readonly LineCapStyle End;

        public LineCapSetting(LineCapStyle begin, LineCapStyle end)
        {
            Begin = begin;
            End = end;
        }

        /// <summary>
        /// Two settings are equal only when both caps match; any object that is not a
        /// LineCapSetting compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is LineCapSetting))
            {
                return false;
            }

            var setting = (LineCapSetting) obj;
            return Begin == setting.Begin &&
                   End == setting.End;
        }

        public override int GetHashCode()
        {
            // Begin and end are combined in a fixed order, so equal settings hash alike, while
            // swapping begin and end generally changes the hash.
            var hashCode = 1903003160;
            hashCode = hashCode * -1521134295 + Begin.GetHashCode();
            hashCode = hashCode * -1521134295 + End.GetHashCode();
            return hashCode;
        }
    }
}
