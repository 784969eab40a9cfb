/*
 * Publishes the line, fill and font colors of the current interactive selection as ColorInfo
 * values. Each new UI state from the context is mapped to a ColorInfo read from its interactive
 * selection. It also replaces the subscription to that state's element-change stream, which
 * publishes fresh colors for the changed selection. Both paths feed one replay subject, so a new
 * subscriber at once gets the latest colors.
 */
using System;
using System.Windows.Media;
using Galsafen.Doc.Drawings;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;

namespace AppComponents.Models.Annotation
{
    public sealed class Color : IColor, IDisposable
    {
        private readonly IDisposable _selectionChangedSubscription;
        /// <summary>
        /// Assigning a new subscription here disposes the previous one, so only the current UI
        /// state's element changes are observed.
        /// </summary>
        private readonly SerialDisposable _selectionElementsChangedSubscription = new SerialDisposable();
        /// <summary>
        /// Buffer of one means late subscribers receive only the most recent ColorInfo.
        /// </summary>
        private readonly ReplaySubject<ColorInfo> _colorInfos = new ReplaySubject<ColorInfo>(1);

        public Color(IUIContext uiContext)
        {
            if (uiContext == null)
                throw new ArgumentNullException(nameof(uiContext));

            _selectionChangedSubscription = uiContext.InteractiveSelection.Select(uiState =>
            {
                // A null UI state or stream assigns null, which drops the old subscription and
                // leaves none active.
                _selectionElementsChangedSubscription.Disposable = uiState?.SelectionElementsChanged?.Subscribe(selection =>
                {
                    using (var api = uiState?.CreateApi())
                    {
                        // Colors come from the selection passed by the change event, read through
                        // a short-lived API that is disposed right after.
                        _colorInfos.OnNext(new ColorInfo(ConvertColor(api?.GetLineColor(selection)), ConvertColor(api?.GetFillColor(selection)), ConvertColor(api?.GetFontColor(selection))));
                    }
                });
                // With a null UI state the API is null, and the null-conditional calls skip their
                // arguments, so the result is a ColorInfo with all three colors null.
                using (var api = uiState?.CreateApi())
                {
                    return new ColorInfo(ConvertColor(api?.GetLineColor(uiState.InteractiveSelection)),
                        ConvertColor(api?.GetFillColor(uiState.InteractiveSelection)),
                        ConvertColor(api?.GetFontColor(uiState.InteractiveSelection)));
                }
            }).Subscribe(colorinfo => _colorInfos.OnNext(colorinfo));
        }

        public IObservable<ColorInfo> ColorInfos => _colorInfos;

        public void Dispose()
        {
            _selectionChangedSubscription.Dispose();
            _selectionElementsChangedSubscription.Dispose();
        }

        /// <summary>
        /// Null maps to null; otherwise alpha, red, green and blue are copied channel by channel
        /// into a WPF color.
        /// </summary>
        private System.Windows.Media.Color? ConvertColor(Galsafen.Doc.Drawings.IColor color) => color != null ? (System.Windows.Media.Color?)System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B) : null;
    }

}
