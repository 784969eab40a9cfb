/*
 * Checks the camera parameter collection, and the camera models built over it, against the host's
 * camera. Each test records parameter or model observables, sets values through a model and waits,
 * then compares the last recorded values and the host camera's own parameters. The collection is
 * built once per test in the constructor with a new ErrorRouter. All models in that test share it,
 * so they observe the same parameters.
 */
using System;
using System.Linq;
using System.Windows;
using AppComponents.CameraParameters;
using AppComponents.Error;
using AppComponents.Models;
using AppComponents.Models.Camera;
using Xunit;

namespace AppComponents.Tests
{
    /// <summary>The camera parameters and models behind the licence check, built as the container builds them
    /// after it, over the example host's camera.</summary>
    public class CameraTests
    {
        private readonly AppHostComponents _host = new Hosting().Host;
        private readonly CameraParameterCollection _parameters;

        /// <summary>
        /// Field initializers run before the constructor body, so _host is already set here.
        /// </summary>
        public CameraTests() => _parameters = new CameraParameterCollection(_host.CameraManager, new ErrorRouter());

        [Fact]
        public void ParametersAreObservedSetAndDefined()
        {
            var gains = Rec.Of(_parameters.Gain.Changes);
            var exposure = Rec.Of(_parameters.ExposureTime.Definitions);
            var iso = Rec.Of(_parameters.HwGainIso.Definitions);

            _parameters.Gain.SetAsync(2.5).Wait();
            _parameters.HwGainIso.SetAsync(400).Wait();

            Assert.Equal((2.5, new SteppedRange<double>(1, 16, 0.5)), gains.Last);
            Assert.Equal(400, _host.Camera.Parameters.HwGainIso.Value);
            Assert.Equal((1_000_000L, 100_000_000L), (exposure.Last.Min, exposure.Last.Max));
            // With bounds of 1,000,000 and 100,000,000, the next value above 10,000,000 is
            // expected to be the maximum. 3,000,000 lies 2,000,000 from the minimum and 97,000,000
            // from the maximum, so its nearest value is the minimum.
            Assert.Equal(100_000_000L, exposure.Last.GetNext(10_000_000));
            Assert.Equal(1_000_000L, exposure.Last.GetNearest(3_000_000));
            Assert.Equal(new[] { 100, 200, 400 }, iso.Last.Values);
            // PixelClock is expected not to exist on this camera, so the last value of its
            // IsExistings stream is false.
            Assert.False(Rec.Of(_parameters.PixelClock.IsExistings).Last);
        }

        [Fact]
        public void CameraModelsFollowTheActiveCamera()
        {
            var compensation = new ExposureCompensation(_parameters);
            var target = new ExposureTargetValue(_parameters);
            var compensations = Rec.Of(compensation.States);
            var targets = Rec.Of(target.States);
            var subArray = new SubArray(_parameters);
            var frames = Rec.Of(subArray.MaxFrameSizes);
            var notes = Rec.Of(new Notes(_parameters).Texts);
            var shutter = new SynchronizeShutter(_parameters, null);
            var shutterStates = Rec.Of(shutter.Values);

            _parameters.ExposureTimeIsAutomatic.SetAsync(true).Wait();
            compensation.SetExposureCompensation(2).Wait();
            target.SetExposureTargetValue(70).Wait();
            subArray.SetRectangle(new Int32Rect(0, 0, 640, 480)).Wait();
            // The text is set through a second Notes instance, yet the first instance's recorded
            // Texts is expected to show it, so the text travels through the shared parameters.
            new Notes(_parameters).SetText("sample 4").Wait();
            shutter.SetSynchronizeShutter(true).Wait();
            // The preset is set to the default of its parameter type and no assert follows, so
            // this only requires the call to complete without throwing.
            new ImageStylePreset(_parameters).SetImageStylePresetAsync(default).Wait();

            Assert.Equal("Camera 1", Rec.Of(new CameraName(_host.CameraManager).CameraNames).Last);
            // Compensation index 2 is expected to read "+1 EV".
            Assert.Equal((ModelAvailability.Modifiable, 2, "+1 EV"), (compensations.Last.Availability, compensations.Last.Index, compensations.Last.Text));
            Assert.Equal((ModelAvailability.Modifiable, 70), (targets.Last.Availability, targets.Last.Value));
            Assert.Equal(new Int32Rect(0, 0, 640, 480), _host.Camera.Parameters.SubArray);
            // The maximum frame size is expected to stay 2048 by 1536 regardless of the 640 by 480
            // sub-array set above.
            Assert.Equal((2048, 1536), (frames.Last.Width, frames.Last.Height));
            Assert.Equal("sample 4", notes.Last);
            Assert.True(shutterStates.Last);
        }

        [Fact]
        public void CameraSpecificModelsFollowTheirParameters()
        {
            var hamamatsu = Rec.Of(new Models.Camera.Specific.HamamatsuORCAFusion(_parameters).IsAvailables);
            var prime = new Models.Camera.Specific.PhotometricsPrime(_parameters);
            var primeAvailable = Rec.Of(prime.IsAvailables);

            // Enhance is switched on the host camera itself, not through the model, so the Prime
            // states have to pick up a device-side change.
            _host.Camera.SetPrimeEnhanceIsEnabled(true).Wait();

            Assert.False(hamamatsu.Last);
            Assert.True(primeAvailable.Last);
            // Each Rec.Of here is a separate subscription to prime.States, so each one must
            // deliver the current state on its own.
            Assert.Equal((false, true), (Rec.Of(prime.States).Last.IsDespeckleEnabled, Rec.Of(prime.States).Last.IsEnhanceEnabled));
        }
    }
}
