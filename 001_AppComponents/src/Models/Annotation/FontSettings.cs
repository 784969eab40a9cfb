/*
 * Immutable font face and size of a selection; either one is null when it could not be read.
 */
namespace AppComponents.Models.Annotation
{
    public readonly struct FontSettings
    {
        public FontSettings(string fontFace, Points? fontSize)
        {
            FontFace = fontFace;
            FontSize = fontSize;
        }

        public string FontFace { get; }

        public Points? FontSize { get; }
    }
}
