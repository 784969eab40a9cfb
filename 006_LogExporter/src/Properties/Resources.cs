/*
 * The program's embedded art: the window icon and the banner bitmap. The files beside this one are
 * blank placeholders.
 */
using System.Drawing;
using System.IO;

namespace LogExporter.Properties
{
    internal static class Resources
    {
        internal static Icon Icon => new Icon(GetStream("Icon.ico"));

        internal static Bitmap MinozaHeader => new Bitmap(GetStream("MinozaHeader.png"));

        private static Stream GetStream(string name)
        {
            return typeof(Resources).Assembly.GetManifestResourceStream("LogExporter.Properties." + name);
        }
    }
}
