/*
 * Interface for observing and changing the line width, dash style and cap styles of the current
 * selection.
 */
using System;

namespace AppComponents.Models.Annotation
{
    public interface ILine : IDisposable
    {
        IObservable<LineInfo> LineSettings { get; }
        void SetWidth(Points width);
        void SetDashStyle(DashStyle dashStyle);
        void SetLineCapStyle(LineCapSetting lineCapSetting);
    }
    /// <summary>
    /// Line casts these values by number to the drawing library's dash style, so their order must
    /// match that enum.
    /// </summary>
    public enum DashStyle
    {
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot,
    }
}
