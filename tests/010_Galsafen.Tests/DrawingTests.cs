/*
 * Tests the managed wrappers of the native drawing engine through the Engine helper. Each test
 * builds a document of line, shape and text elements, selects some of them, and checks what the
 * wrapped UI context publishes. The selection tests observe the InteractiveSelection and
 * SelectionElementsChanged streams. They cover completion or error when the document ends, and the
 * native signal handler that a registry shares while any wrapper of the context is subscribed. The
 * API tests read and write visual properties of a selection, where a property the selected
 * elements do not share reads as null. The value tests check colors, twips and installed fonts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galsafen.Doc.Drawings;
using Xunit;

namespace Galsafen.Doc.Drawings.Bridge.Tests
{
    public class SelectionTests
    {
        [Fact]
        public void InteractiveSelectionAndElementChangesAreObserved()
        {
            using (Engine engine = new Engine())
            {
                int line = engine.Add(Engine.Line), shape = engine.Add(Engine.Shape);
                List<ulong> sizes = new List<ulong>();
                // The subscription receives the current state at once, so sizes starts with 0
                // before anything is selected.
                IDisposable subscription = engine.Context.InteractiveSelection.Subscribe(new Observer<IUIState>(s => sizes.Add(s.InteractiveSelection.Size)));
                engine.Select(line, shape);
                engine.Select(shape);
                subscription.Dispose();
                engine.Select(line);
                // The 0 comes from subscribing, the 2 from selecting line and shape, and the 1
                // from selecting shape alone. The Select(line) after Dispose adds nothing.
                Assert.Equal(new ulong[] { 0, 2, 1 }, sizes);

                // State selects only the line, so the element-change stream below watches a
                // one-element selection.
                IUIState state = engine.State(line);
                List<ulong> changed = new List<ulong>();
                using (state.SelectionElementsChanged.Subscribe(new Observer<ISelection>(s => changed.Add(s.Size))))
                {
                    // Changing the unselected shape records nothing, and only the line's change
                    // inside the block counts. The change after the block happens after
                    // unsubscribing, so changed ends as { 1 }.
                    engine.SetColors(shape, 0xFF0000FFu, 0, 0);
                    engine.SetColors(line, 0xFF0000FFu, 0, 0);
                }
                engine.SetColors(line, 0xFF00FF00u, 0, 0);
                Assert.Equal(new ulong[] { 1 }, changed);
            }
        }

        [Fact]
        public void SelectionKnowsEmptinessAndSize()
        {
            using (Engine engine = new Engine())
            {
                int a = engine.Add(Engine.Line), b = engine.Add(Engine.Text);
                // State with no ids selects nothing, so the selection is empty.
                Assert.True(engine.State().InteractiveSelection.Empty);
                ISelection selection = engine.State(a, b).InteractiveSelection;
                Assert.False(selection.Empty);
                Assert.Equal(2ul, selection.Size);
            }
        }

        [Fact]
        public void EndOfTheDocumentCompletesOrFailsTheObservers()
        {
            using (Engine engine = new Engine())
            {
                Observer<IUIState> completed = new Observer<IUIState>(s => { });
                engine.Context.InteractiveSelection.Subscribe(completed);
                // End(null) completes the observers, while End with a message fails them with an
                // exception that carries that message, as the second engine shows.
                engine.End(null);
                Assert.True(completed.Completed);
            }
            using (Engine engine = new Engine())
            {
                Observer<ISelection> failed = new Observer<ISelection>(s => { });
                engine.State().SelectionElementsChanged.Subscribe(failed);
                engine.End("document closed");
                Assert.Equal("document closed", failed.Error.Message);
            }
        }

        [Fact]
        public unsafe void RegistrySharesTheSignalHandlerOfAContextWhileItIsObserved()
        {
            using (Engine engine = new Engine())
            {
                std.eg* handle = (std.eg*)engine.Handle;
                // The registry is looked up by the context's native handle, and it holds no
                // handler for that handle until something subscribes.
                Assert.Null(Module1.FindUIContextSignalHandler(bridge.SignalRegistry.Get(), handle));
                IDisposable first = engine.Context.InteractiveSelection.Subscribe(new Observer<IUIState>(s => { }));
                IDisposable second = engine.Context.InteractiveSelection.Subscribe(new Observer<IUIState>(s => { }));
                // Two subscriptions on the same wrapper leave one handler registered for the
                // handle.
                Assert.NotNull(Module1.FindUIContextSignalHandler(bridge.SignalRegistry.Get(), handle));

                // Wrapping the same handle again makes a new wrapper object, and the typemap then
                // returns this newer wrapper for the handle.
                IUIContext other = UIContext.typemap__Wrap(engine.Handle);
                Assert.NotSame(engine.Context, other);
                Assert.Same(other, UIContext.typemap__GetWrapper(engine.Handle));
                int seen = 0;
                using (other.InteractiveSelection.Subscribe(new Observer<IUIState>(s => seen++)))
                {
                    engine.Select();
                }
                // seen is 2: one delivery on subscribing and one for the Select with no elements.
                Assert.Equal(2, seen);

                // The handler stays registered until the context's last subscriber is gone.
                // Disposing first keeps it, because second is still subscribed, and disposing
                // second removes it.
                first.Dispose();
                Assert.NotNull(Module1.FindUIContextSignalHandler(bridge.SignalRegistry.Get(), handle));
                second.Dispose();
                Assert.Null(Module1.FindUIContextSignalHandler(bridge.SignalRegistry.Get(), handle));
            }
        }
    }

    public class ApiTests
    {
        [Fact]
        public void SupportedVisualPropertiesDependOnEveryElement()
        {
            using (Engine engine = new Engine())
            {
                int line = engine.Add(Engine.Line), shape = engine.Add(Engine.Shape), text = engine.Add(Engine.Text);
                IUIState state = engine.State(line, shape);
                using (IApi api = state.CreateApi())
                {
                    ISelection both = state.InteractiveSelection;
                    // A property counts as supported only if every selected element supports it.
                    // Line and shape both take a line width, but fill and line end caps fail
                    // because at least one of the two lacks them.
                    Assert.True(api.SupportsVisualProperty(both, VisualProperty.LineWidth));
                    Assert.False(api.SupportsVisualProperty(both, VisualProperty.Fill));
                    Assert.False(api.SupportsVisualProperty(both, VisualProperty.LineEndCap));
                    // VisualProperty.Last is reported as unsupported as well.
                    Assert.False(api.SupportsVisualProperty(both, VisualProperty.Last));
                    Assert.True(api.SupportsVisualProperty(engine.State(text).InteractiveSelection, VisualProperty.Fill));
                    // An empty selection reports LineColor as unsupported.
                    Assert.False(api.SupportsVisualProperty(engine.State().InteractiveSelection, VisualProperty.LineColor));
                }
            }
        }

        [Fact]
        public void LineFillAndFontPropertiesAreRead()
        {
            using (Engine engine = new Engine())
            {
                int line = engine.Add(Engine.Line), text = engine.Add(Engine.Text);
                // SetColors takes line, fill and font ARGB values in that order. Here the line
                // gets only a line color, and the text gets only fill and font colors.
                engine.SetColors(line, 0xFF102030u, 0, 0);
                engine.SetColors(text, 0, 0x80405060u, 0xFF708090u);
                IUIState state = engine.State(line, text);
                ISelection selection = state.InteractiveSelection;
                using (IApi api = state.CreateApi())
                {
                    // Each getter returns the value from the element that carries it. Dash style,
                    // width, caps, face and size were never set, so they read the engine's initial
                    // values.
                    Assert.Equal(0xFF102030u, api.GetLineColor(selection).ARGB);
                    Assert.Equal(DashStyle.Solid, api.GetLineDashStyle(selection));
                    Assert.Equal(20u, api.GetLineWidth(selection).Value);
                    Assert.Equal(Tuple.Create(LineCapStyle.Flat, LineCapStyle.Flat), api.GetLineCapStyle(selection));
                    Assert.Equal(0x80405060u, api.GetFillColor(selection).ARGB);
                    Assert.Equal("DejaVu Sans", api.GetFontFace(selection));
                    Assert.Equal(240u, api.GetFontSize(selection).Value);
                    Assert.Equal(0xFF708090u, api.GetFontColor(selection).ARGB);
                }
            }
        }

        [Fact]
        public void PropertiesTheElementsDoNotShareReadAsNull()
        {
            using (Engine engine = new Engine())
            {
                int a = engine.Add(Engine.Line), b = engine.Add(Engine.Line);
                engine.SetColors(a, 0xFF000001u, 0, 0);
                IUIState state = engine.State(a, b);
                ISelection selection = state.InteractiveSelection;
                using (IApi api = state.CreateApi())
                {
                    // Only a gets the dotted style, so the two lines now differ in both color and
                    // dash style and both read as null. Fill and font also read null, while the
                    // width, which neither line changed, still reads the shared 20.
                    api.SetLineDashStyle(engine.State(a).InteractiveSelection, DashStyle.Dot);
                    Assert.Null(api.GetLineColor(selection));
                    Assert.Null(api.GetLineDashStyle(selection));
                    Assert.Null(api.GetFillColor(selection));
                    Assert.Null(api.GetFontFace(selection));
                    Assert.Null(api.GetFontSize(selection));
                    Assert.Equal(20u, api.GetLineWidth(selection).Value);
                }
            }
        }

        [Fact]
        public void SetPropertiesAreReadBack()
        {
            using (Engine engine = new Engine())
            {
                int line = engine.Add(Engine.Line), text = engine.Add(Engine.Text);
                IUIState state = engine.State(line, text);
                ISelection selection = state.InteractiveSelection;
                using (IApi api = state.CreateApi())
                {
                    // Setters on the mixed selection apply to both elements, so each getter on
                    // that same selection reads back exactly what was set.
                    api.SetLineDashStyle(selection, DashStyle.DashDot);
                    api.SetLineWidth(selection, TwipsFactory.Create(45));
                    api.SetLineCapStyle(selection, LineCapStyle.OpenArrow, LineCapStyle.Diamond);
                    api.SetFontFace(selection, "DejaVu Serif");
                    api.SetFontSize(selection, TwipsFactory.Create(360));

                    Assert.Equal(DashStyle.DashDot, api.GetLineDashStyle(selection));
                    Assert.Equal(45u, api.GetLineWidth(selection).Value);
                    Assert.Equal(Tuple.Create(LineCapStyle.OpenArrow, LineCapStyle.Diamond), api.GetLineCapStyle(selection));
                    Assert.Equal("DejaVu Serif", api.GetFontFace(selection));
                    Assert.Equal(360u, api.GetFontSize(selection).Value);
                }
            }
        }
    }

    public class ValueTests
    {
        [Fact]
        public void ColorsGiveTheirChannelsOpacityAndEquality()
        {
            using (Engine engine = new Engine())
            {
                int a = engine.Add(Engine.Shape), b = engine.Add(Engine.Shape);
                // The top byte is alpha, as the channel check below shows. a's fill has alpha 0x00
                // and b's fill has alpha 0x7F.
                engine.SetColors(a, 0xFF112233u, 0x00445566u, 0);
                engine.SetColors(b, 0xFF112233u, 0x7F445566u, 0);
                IUIState state = engine.State(a);
                using (IApi api = state.CreateApi())
                {
                    IColor line = api.GetLineColor(state.InteractiveSelection), fill = api.GetFillColor(state.InteractiveSelection);
                    Assert.Equal(new byte[] { 0xFF, 0x11, 0x22, 0x33 }, new[] { line.A, line.R, line.G, line.B });
                    Assert.True(line.IsOpaque);
                    Assert.False(line.IsFullyTransparent);
                    Assert.True(fill.IsFullyTransparent);
                    Assert.False(fill.IsOpaque);

                    ISelection other = engine.State(b).InteractiveSelection;
                    // Colors compare by value: b's line color equals a's even though it comes from
                    // another element.
                    Assert.Equal(line, api.GetLineColor(other));
                    IColor halfFill = api.GetFillColor(other);
                    // An alpha of 0x7F is neither opaque nor fully transparent, and it makes this
                    // fill unequal to a's fill, whose alpha is 0.
                    Assert.False(halfFill.IsOpaque || halfFill.IsFullyTransparent);
                    Assert.NotEqual(fill, halfFill);
                }
            }
        }

        [Fact]
        public void TwipsFactoryCreatesTheBridgesTwips()
        {
            ITwips twips = TwipsFactory.Create(240);
            // The factory returns the bridge's own Twips type, not some other ITwips
            // implementation.
            Assert.IsType<Twips>(twips);
            Assert.Equal(240u, twips.Value);
        }

        [Fact]
        public void InstalledFontsListTheFamiliesOfThisMachine()
        {
            // These 16 bytes of unmanaged memory receive the native font-list handle. The finally
            // block releases the handle and frees the memory even when an assertion fails.
            IntPtr handle = System.Runtime.InteropServices.Marshal.AllocHGlobal(16);
            try
            {
                Engine.drw_fonts_create(handle);
                IInstalledFonts fonts = InstalledFonts.typemap__Wrap(handle);
                // Wrapping registers the wrapper, so the typemap returns the same object for the
                // handle.
                Assert.Same(fonts, InstalledFonts.typemap__GetWrapper(handle));
                // Single fails unless exactly one family has this name.
                IFontInfo sans = fonts.Families.Single(f => f.Name == "DejaVu Sans");
                Assert.Equal(FontType.TrueType, sans.Type);
                Assert.Equal(TrueType.TrueType_OpenType, sans.TrueType);
                Assert.Empty(fonts.GetFixedFontSizes("DejaVu Sans"));
                // Every raster family must report a null TrueType kind and at least one fixed
                // size. This is the opposite of the TrueType family above, which lists no fixed
                // sizes.
                foreach (IFontInfo raster in fonts.Families.Where(f => f.Type == FontType.Raster))
                {
                    Assert.Null(raster.TrueType);
                    Assert.NotEmpty(fonts.GetFixedFontSizes(raster.Name));
                }
            }
            finally
            {
                Engine.drw_handle_release(handle);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(handle);
            }
        }
    }
}
