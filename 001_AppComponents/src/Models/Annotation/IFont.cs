/*
 * Disposable font model: streams font settings, sets size in points and face, lists families, and
 * gives the fixed sizes a family offers.
 */
using System;
using System.Collections.Generic;

namespace AppComponents.Models.Annotation
{
    public interface IFont : IDisposable
    {
        IObservable<FontSettings> FontSettings { get; }
        void SetFontSize(Points fontSize);
        void SetFontFace(string fontFace);
        IReadOnlyList<FontInfo> Families { get; }
        IReadOnlyList<Points> GetFixedFontSizes(string fontFamily);
    }
    public enum FontType
    {
        TrueType,
        Raster,
        Device
    }

}
