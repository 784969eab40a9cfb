/*
 * Tests the managed wrappers over native acquisition models created through Host. Property changes
 * made on the native side must raise PropertyChanged. The navigator's focus-map and map-scanning
 * settings publish state streams and return tasks. Each test checks the task's status right after
 * the call, so with this engine the setters finish or fault before returning.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Galsafen.Acquisition;
using Xunit;

namespace Acq.Tests
{
    public class ModelTests
    {
        [Fact]
        public void ZStackAndMacroImagePropertyChangesReachTheHandler()
        {
            IntPtr zNative = Host.Create(Host.ZStack), macroNative = Host.Create(Host.MacroImage);
            INotifyPropertyChanged zStack = ZStackModel.typemap__Wrap(zNative), macro = MacroImageModel.typemap__Wrap(macroNative);
            var names = new List<string>();
            PropertyChangedEventHandler handler = (s, e) => names.Add(e.PropertyName);
            zStack.PropertyChanged += handler;
            macro.PropertyChanged += handler;

            Host.SetProperty(zNative, "Top", 10);
            // Setting Top to 10 a second time raises no event, so only one "Top" is expected.
            Host.SetProperty(zNative, "Top", 10);
            Host.SetProperty(macroNative, "Brightness", 3);
            zStack.PropertyChanged -= handler;
            // With the handler removed from the z-stack only, "Bottom" is not recorded.
            Host.SetProperty(zNative, "Bottom", 1);

            Assert.Equal(new[] { "Top", "Brightness" }, names);
        }

        [Fact]
        public void FocusMapStateActivateAndDensity()
        {
            IStgNavigator navigator = StgNavigator.typemap__Wrap(Host.Create(Host.Navigator));
            var states = new Recorder<IFocusMapDensityState>();
            navigator.FocusMapSettings.State.Subscribe(states);

            Task activate = navigator.FocusMapSettings.ActivateAsync(true);
            Task density = navigator.FocusMapSettings.SetDensityAsync(FocusMapDensity.High);

            Assert.Equal(TaskStatus.RanToCompletion, activate.Status);
            Assert.Equal(TaskStatus.RanToCompletion, density.Status);
            // The state pushed on subscription is inactive, and the last one is active at High.
            Assert.False(states.Values[0].Density.IsActive);
            Assert.True(states.Last.Density.IsActive);
            Assert.Equal(FocusMapDensity.High, states.Last.Density.Value);
        }

        [Fact]
        public void AFailingDensityFutureFaultsTheTask()
        {
            IStgNavigator navigator = StgNavigator.typemap__Wrap(Host.Create(Host.Navigator));

            // The cast makes a density outside the defined values, so the native future fails.
            // That failure becomes the task's fault, whose message names the density.
            Task density = navigator.FocusMapSettings.SetDensityAsync((FocusMapDensity)9);

            Assert.Equal(TaskStatus.Faulted, density.Status);
            Assert.Contains("density", density.Exception.InnerException.Message);
        }

        [Fact]
        public void MapScanningStateAndPosition()
        {
            IStgNavigator navigator = StgNavigator.typemap__Wrap(Host.Create(Host.Navigator));
            var states = new Recorder<IMapScanningState>();
            navigator.MapScanningSettings.State.Subscribe(states);

            Task set = navigator.MapScanningSettings.SetPositionAsync(MapScanningType.WholeArea);
            // An undefined position faults with ArgumentOutOfRangeException and publishes no
            // state, which is why exactly two states are recorded.
            Task wrong = navigator.MapScanningSettings.SetPositionAsync((MapScanningType)5);

            Assert.Equal(TaskStatus.RanToCompletion, set.Status);
            Assert.IsType<ArgumentOutOfRangeException>(wrong.Exception.InnerException);
            Assert.Equal(MapScanningType.CurrentPosition, states.Values[0].Position.Value);
            Assert.Equal(MapScanningType.WholeArea, states.Last.Position.Value);
            // Definition lists the allowed positions in order.
            Assert.Equal(new[] { MapScanningType.CurrentPosition, MapScanningType.WholeArea }, states.Last.Position.Definition);
            Assert.Equal(2, states.Values.Count);
        }
    }
}
