/*
 * Reads the font face and size of the interactive selection and changes them on request. On each
 * UI state it disposes the previous API, keeps a new API with that state's selection, and
 * publishes the face and size through a one-item replay subject. The setters act on that stored
 * selection and publish nothing themselves. It also lists installed families, marking the names in
 * a fixed list as not readable, and converts a family's fixed sizes from twips to Points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galsafen.Doc.Drawings;
using System.Reactive.Subjects;

namespace AppComponents.Models.Annotation
{
    public class Font : IFont, IDisposable
    {
        private readonly IDisposable _subscription;
        private readonly IInstalledFonts _installedFonts;
        /// <summary>
        /// Owned by this instance; replaced on every UI state and disposed on replacement or in
        /// Dispose.
        /// </summary>
        private IApi _api;
        private Galsafen.Doc.Drawings.ISelection _selection;

        private readonly SubjectBase<FontSettings> _fontSettings = new ReplaySubject<FontSettings>(1);

        public Font(IUIContext uiContext, IInstalledFonts installedFonts)
        {
            if (uiContext == null)
                throw new ArgumentNullException(nameof(uiContext));
            _installedFonts = installedFonts ?? throw new ArgumentNullException(nameof(installedFonts));

            _subscription = uiContext.InteractiveSelection.Subscribe(uiState =>
            {
                // The old API is disposed before the new one is created, so only one is alive at a
                // time.
                _api?.Dispose();
                _api = uiState?.CreateApi();
                _selection = uiState?.InteractiveSelection;

                // Both stay null when there is no selection, giving a FontSettings with no face
                // and no size.
                Points? fontSize = null;
                string fontFace = null;
                if (_selection != null)
                {
                    fontFace = _api?.GetFontFace(_selection);
                    var size = _api?.GetFontSize(_selection);
                    if (size != null)
                        fontSize = new Points(size.Value);
                }

                _fontSettings.OnNext(new FontSettings(fontFace, fontSize));
            });
        }

        public IObservable<FontSettings> FontSettings => _fontSettings;

        public void SetFontSize(Points fontSize)
        {
            // Does nothing when no API exists.
            _api?.SetFontSize(_selection, TwipsFactory.Create(fontSize.Twips));
        }

        public void SetFontFace(string fontFace)
        {
            _api?.SetFontFace(_selection, fontFace);
        }

        public void Dispose()
        {
            _api?.Dispose();
            _subscription.Dispose();
        }

        /// <summary>
        /// Builds a new list on each access; IsReadable is false only for exact, case-sensitive
        /// matches in s_nonReadableFonts.
        /// </summary>
        public IReadOnlyList<FontInfo> Families => _installedFonts.Families
            .Select(fontInfo => new FontInfo(fontInfo.Name, (FontType)fontInfo.Type, (TrueType?)fontInfo.TrueType, !s_nonReadableFonts.Contains(fontInfo.Name)))
            .ToList();

        public IReadOnlyList<Points> GetFixedFontSizes(string fontFamily)
        {
            var sizes = _installedFonts.GetFixedFontSizes(fontFamily);
            // A null result passes through as null rather than an empty list.
            if (sizes == null)
                return null;

            return sizes.Select(twips => new Points(twips.Value)).ToList();
        }

        /// <summary>
        /// This is a hard-coded list of fonts which our implementation cannot read.
        /// </summary>
        private static readonly IList<string> s_nonReadableFonts = new List<string>{"Bookshelf Symbol 7", "Carimba Math", "HoloLens MDL2 Assets", "Marlett", "MS Outlook",
            "MS Reference Specialty", "MT Extra", "Segoe MDL2 Assets", "Segoe UI Emoji", "Segoe UI Symbol", "Symbol", "Wingdings", "Wingdings 2", "Wingdings 3", "Webdings"};
    }


}
