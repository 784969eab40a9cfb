/*
 * Immutable snapshot of a selection's line, fill and font colors; each is null when no color could
 * be read, for example without a UI state.
 */
namespace AppComponents.Models.Annotation
{
    public readonly struct ColorInfo
    {
        public ColorInfo(System.Windows.Media.Color? line, System.Windows.Media.Color? fill, System.Windows.Media.Color? font)
        {
            Line = line;
            Fill = fill;
            Font = font;
        }

        public System.Windows.Media.Color? Line { get; }

        public System.Windows.Media.Color? Fill { get; }

        public System.Windows.Media.Color? Font { get; }
    }
}
