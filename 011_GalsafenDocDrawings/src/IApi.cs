/*
 * Reads and writes the visual properties of an ISelection: line color, dash style, width, end caps
 * and fill, plus font face, size and color. SupportsVisualProperty asks whether a given property
 * applies to the selection. Line color, fill color and font color can only be read, while dash
 * style, width, caps, font face and size also have setters. IUIState.CreateApi creates instances,
 * and each one is disposable.
 */
using System;

namespace Galsafen.Doc.Drawings
{
    public interface IApi : IDisposable
    {
        bool SupportsVisualProperty(ISelection selection, VisualProperty visualProp);

        IColor GetLineColor(ISelection selection);
        Nullable<DashStyle> GetLineDashStyle(ISelection selection);
        ITwips GetLineWidth(ISelection selection);
        Tuple<LineCapStyle, LineCapStyle> GetLineCapStyle(ISelection selection);
        IColor GetFillColor(ISelection selection);

        String GetFontFace(ISelection selection);
        ITwips GetFontSize(ISelection selection);
        IColor GetFontColor(ISelection selection);

        void SetLineDashStyle(ISelection selection, DashStyle dashStyle);
        void SetLineWidth(ISelection selection, ITwips width);
        void SetLineCapStyle(ISelection selection, LineCapStyle startCapStyle, LineCapStyle endCapStyle);

        void SetFontFace(ISelection selection, String fontFace);
        void SetFontSize(ISelection selection, ITwips fontSize);
    }
}
