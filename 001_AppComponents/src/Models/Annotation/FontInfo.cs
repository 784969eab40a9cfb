/*
 * Immutable description of an installed font family: its name, type, optional TrueType data and
 * whether it can be read.
 */
using Galsafen.Doc.Drawings;

namespace AppComponents.Models.Annotation
{
    public readonly struct FontInfo
    {
        public FontInfo(string name, FontType type, TrueType? trueType, bool isReadable)
        {
            Name = name;
            Type = type;
            TrueType = trueType;
            IsReadable = isReadable;
        }

        public string Name { get; }

        public FontType Type { get; }

        public TrueType? TrueType { get; }

        public bool IsReadable { get; }
    }
}
