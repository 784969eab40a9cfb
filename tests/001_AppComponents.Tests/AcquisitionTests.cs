/*
 * Builds the acquisition models directly over the host's late-created services and records their
 * state observables. Each test then drives a model through its setters and waits on the returned
 * tasks, so the asserts see the finished change. Because the host is a field initializer and xUnit
 * makes a new class instance for each Fact, every test works on its own Hosting.
 */
using System;
using System.Linq;
using AppComponents.Models.Acquisition;
using Galsafen.Acquisition;
using Host;
using Xunit;

namespace AppComponents.Tests
{
    /// <summary>The acquisition models behind the licence check, built as the container builds them after it,
    /// over the example host's stage navigator (016), live image and process manager.</summary>
    public class AcquisitionTests
    {
        private readonly AppHostComponents _host = new Hosting().Host;

        [Fact]
        public void FocusMapAndMapScanAreaAreSelectedOnTheNavigator()
        {
            var focusMap = new SelectFocusMap(_host.Late.StgNavigator);
            var mapScan = new SelectMapScanArea(_host.Late.StgNavigator);
            // Recording starts before any setter runs, so the last recorded values already reflect
            // all three calls below.
            var densities = Rec.Of(focusMap.States);
            var areas = Rec.Of(mapScan.States);

            focusMap.SetDensityAsync(FocusMapDensity.Low).Wait();
            focusMap.SetActiveAsync(true).Wait();
            mapScan.SetTypeAsync(MapScanningType.WholeArea).Wait();

            Assert.Equal((FocusMapDensity.Low, true), (densities.Last.Density.Value, densities.Last.Density.IsActive));
            Assert.Equal(MapScanningType.WholeArea, areas.Last.MapScanningType);
        }

        [Fact]
        public void FocusAidPassesFocusInfosWhileTheIndicatorIsEnabled()
        {
            var aid = new LiveImageFocusAid(_host.Late.LiveImageSignaler);
            var abilities = Rec.Of(aid.FocusAidAbilities);

            aid.EnableFocusIndicator(true);
            // The focus infos can only be recorded after enabling, because the first recorded
            // ability carries no indicator (asserted below).
            var infos = Rec.Of(abilities.Last.FocusIndicator.FocusInfos);
            ((LiveImageSignaler)_host.Late.LiveImageSignaler).FocusInfos.OnNext(new FocusInfo());
            aid.EnableFocusIndicator(false);

            Assert.False(aid.IsFocusIndicatorEnabled);
            Assert.Null(abilities.Values[0].FocusIndicator);
            // Exactly one FocusInfo was pushed while the indicator was enabled, so exactly one is
            // expected.
            Assert.Single(infos.Values);
            Assert.Equal((true, false), (abilities.Last.FocusIndicatorAvailable, abilities.Last.FocusPeakingAvailable));
            Assert.Null(abilities.Last.FocusIndicator);
        }

        [Fact]
        public void AutoAlignIsSetOnTheManualMiaController()
        {
            var autoAlign = new AutoAlignSwitch(_host.Late.AcquisitionProcessManager);
            var states = Rec.Of(autoAlign.States);

            autoAlign.SetAutoAlign(true);

            // The test expects the current false on subscription and then the true from the
            // setter.
            Assert.Equal(new[] { false, true }, states.Values.Select(s => s.IsAutoAlign));
        }
    }
}
