/*
 * Tracks line width, dash style and cap styles of the interactive selection and applies changes to
 * them. Each UI state re-subscribes to its element changes, replaces the owned API and stored
 * selection, then publishes a fresh LineInfo. Every setter writes through that API and then
 * publishes again, so observers see the result of their own change. All values go through a
 * one-item replay subject.
 */
using System;
using Galsafen.Doc.Drawings;
using System.Reactive.Subjects;
using System.Reactive.Disposables;

namespace AppComponents.Models.Annotation
{
    public class Line : ILine, IDisposable
    {
        private readonly IDisposable _selectionChangedSubscription;
        /// <summary>
        /// Owned here; disposed when the next UI state replaces it and in Dispose.
        /// </summary>
        private IApi _api;
        private Galsafen.Doc.Drawings.ISelection _selection;
        private readonly SerialDisposable _selectionElementsChangedSubscription = new SerialDisposable();
        private readonly SubjectBase<LineInfo> _lineSettings = new ReplaySubject<LineInfo>(1);

        public Line(IUIContext uiContext)
        {
            if (uiContext == null)
                throw new ArgumentNullException(nameof(uiContext));

            _selectionChangedSubscription = uiContext.InteractiveSelection.Subscribe(uiState =>
            {
                // Assigning to the SerialDisposable disposes the previous UI state's
                // element-change subscription.
                _selectionElementsChangedSubscription.Disposable = uiState?.SelectionElementsChanged?.Subscribe(selection =>
                {
                    UpdateLineInfo(selection);
                });

                // The previous API is released before it is overwritten, otherwise it would never
                // be disposed.
                _api?.Dispose();
                _api = uiState?.CreateApi();
                _selection = uiState?.InteractiveSelection;
                UpdateLineInfo(_selection);
            });
        }

        public IObservable<LineInfo> LineSettings => _lineSettings;

        public void Dispose()
        {
            _api?.Dispose();
            _selectionChangedSubscription.Dispose();
            _selectionElementsChangedSubscription.Dispose();
        }

        public void SetDashStyle(DashStyle dashStyle)
        {
            // Without an API or selection the setters do nothing and publish nothing.
            if (_api == null || _selection == null)
                return;

            // The cast is by numeric value, so the local DashStyle order must match the library's
            // enum.
            _api.SetLineDashStyle(_selection, (Galsafen.Doc.Drawings.DashStyle)dashStyle);
            UpdateLineInfo(_selection);
        }

        public void SetLineCapStyle(LineCapSetting lineCapSetting)
        {
            if (_api == null || _selection == null)
                return;

            // Begin and End are cast to the library's cap styles by number, like the dash style.
            _api.SetLineCapStyle(_selection, (Galsafen.Doc.Drawings.LineCapStyle)lineCapSetting.Begin, (Galsafen.Doc.Drawings.LineCapStyle)lineCapSetting.End);
            UpdateLineInfo(_selection);
        }

        public void SetWidth(Points width)
        {
            if (_api == null || _selection == null)
                return;

            // The width is sent in twips; 1.5 pt is sent as 30.
            _api.SetLineWidth(_selection, TwipsFactory.Create(width.Twips));
            UpdateLineInfo(_selection);
        }

        /// <summary>
        /// Every field starts unknown and every flag starts false, so a missing or empty selection
        /// still publishes a LineInfo with nothing settable.
        /// </summary>
        private void UpdateLineInfo(Galsafen.Doc.Drawings.ISelection selection)
        {
            LineCapSetting? lineCapStyle = null;
            Points? width = null;
            DashStyle? dashStyle = null;
            var canSetLineWidth = false;
            var canSetLineStyle = false;
            var canSetLineCapStyle = false;
            // An empty selection is treated the same as no selection.
            if (_api != null && selection != null && !selection.Empty)
            {
                var lineWidth = _api?.GetLineWidth(selection);
                var dash = _api?.GetLineDashStyle(selection);
                var capStyle = _api?.GetLineCapStyle(selection);

                // The raw width is taken as twips by the Points constructor.
                if (lineWidth != null)
                    width = new Points(lineWidth.Value);

                canSetLineWidth = _api.SupportsVisualProperty(selection, VisualProperty.LineWidth);
                if (dash != null)
                    dashStyle = (DashStyle)dash.Value;

                canSetLineStyle = _api.SupportsVisualProperty(selection, VisualProperty.LineDashStyle);
                // The cap pair is reported only when start and end caps are both supported; Item1
                // is the begin cap and Item2 the end cap.
                if (capStyle != null
                    && _api.SupportsVisualProperty(selection, VisualProperty.LineStartCap)
                    && _api.SupportsVisualProperty(selection, VisualProperty.LineEndCap))
                    lineCapStyle = new LineCapSetting((LineCapStyle)capStyle.Item1, (LineCapStyle)capStyle.Item2);

                canSetLineCapStyle = _api.SupportsVisualProperty(selection, VisualProperty.LineStartCap)
                                     && _api.SupportsVisualProperty(selection, VisualProperty.LineEndCap);
            }

            // Published on every call, even when nothing could be read.
            _lineSettings.OnNext(new LineInfo(width, dashStyle, lineCapStyle, canSetLineWidth, canSetLineStyle, canSetLineCapStyle));
        }
    }
}
