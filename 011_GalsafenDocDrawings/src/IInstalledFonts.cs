/*
 * Lists the available font families and, for a given family name, its fixed sizes in twips.
 */
using System;
using System.Collections.Generic;

namespace Galsafen.Doc.Drawings
{
    public interface IInstalledFonts
    {
        IReadOnlyList<IFontInfo> Families { get; }

        IReadOnlyList<ITwips> GetFixedFontSizes(String fontFamily);
    }
}
