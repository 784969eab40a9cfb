/*
 * Exercises the device models over observables derived from the host's device configuration
 * manager. The tests move stages, lamps and optical units through the models, then check both the
 * recorded model states and the host devices they drive. One DeviceObservables per test is shared
 * by all its models, so they follow the same active configuration. Several tests switch from
 * "Upright" to "Macro" to check that the models let go of devices the new configuration lacks, and
 * stop following the old ones.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using AppComponents.Models;
using AppComponents.Models.Device;
using Host;
using Xv.Device;
using Xunit;
using Lamp = AppComponents.Models.Device.Lamp<AppComponents.Models.Device.ReflectedLamp>;

namespace AppComponents.Tests
{
    /// <summary>The device models behind the licence check, built as the container builds them after it,
    /// over the example host's devices.</summary>
    public class DeviceTests
    {
        private readonly AppHostComponents _host = new Hosting().Host;
        private readonly DeviceObservables _devices;

        /// <summary>
        /// The models below take this object's streams rather than the manager, so one
        /// configuration switch reaches all of them.
        /// </summary>
        public DeviceTests() => _devices = new DeviceObservables(_host.Late.DeviceConfigurationManager);


        [Fact]
        public void DevicesFollowTheActiveConfiguration()
        {
            var configuration = new Models.Device.DeviceConfiguration(_host.Late.DeviceConfigurationManager);
            var nosepieces = Rec.Of(_devices.Nosepieces);
            var stages = Rec.Of(_devices.XYStages);

            // The asserts show that "Macro" has no nosepiece and no XY stage: each stream emits
            // its Upright device first and null after the switch.
            configuration.TrySetConfigurationAsync("Macro").Wait();

            Assert.Equal(new[] { "Upright", "Macro" }, Rec.Of(configuration.States).Last.Configurations);
            Assert.Equal(2, nosepieces.Values.Count);
            Assert.Null(nosepieces.Last);
            Assert.Equal(new IXYStage[] { _host.XYStage, null }, stages.Values);
        }

        [Fact]
        public void XYStagePositionStepsContinuousMovesRotationAndStop()
        {
            var helper = _host.Late.StageHelper;
            var position = new XYStagePosition(_devices.XYStages, helper);
            var zPosition = new ZStagePosition(_devices.ZStages, helper);
            var movement = new XYMovementStage(_devices.XYStages, new StageMovementType(), new StageStepSize(), helper);
            var states = Rec.Of(position.States);
            var rotation = Rec.Of(new XYStageRotation(_devices.XYStages).States);

            // The asserts expect X to be 1500 after one fast right step, so that step adds 1000 to
            // the 500 set here; SetZero then keeps 1500 as the zero offset.
            position.SetXPosition(500);
            movement.MoveSingleStep(XYMovementDirection.Right, MovementSpeed.Fast);
            position.SetZero();
            movement.StartMoving(XYMovementDirection.Up, MovementSpeed.Slow);
            // Captured before stopping, while the continuous upward move is still running.
            var moving = states.Last;
            // The stop goes through StageCoordinates, a separate model over the same streams; the
            // state just before the lock below is expected to be not moving.
            new StageCoordinates(_devices.XYStages, _devices.ZStages, position, zPosition).StopMovement();
            // Locking the host stage directly must reach the position model as a new state with
            // IsLocked set.
            _host.XYStage.Change(s => s.ActionState = ActionState.Locked);

            Assert.Equal((StagePositionType.Part, 1500.0, 0.0), (states.Values[2].PositionType, states.Values[2].XPosition, states.Values[2].YPosition));
            Assert.Equal(1500, position.GetZeroOffset().X);
            Assert.True(moving.IsMoving);
            // After the slow continuous move, the host stage's speed is expected to be 10.
            Assert.Equal(10, _host.XYStage.Speed);
            Assert.False(states.Values[states.Values.Count - 2].IsMoving);
            Assert.True(states.Last.IsLocked);
            Assert.Equal(360, rotation.Last.Definition.Maximum);
        }

        [Fact]
        public void ZStagePositionStepsAndContinuousMoves()
        {
            var position = new ZStagePosition(_devices.ZStages, _host.Late.StageHelper);
            var movement = new ZMovementStage(_devices.ZStages, _devices.MicroscopeFrames, _host.Late.StageHelper);
            var states = Rec.Of(position.States);
            var moves = Rec.Of(movement.States);

            position.SetZPosition(200);
            movement.MoveSingleStep(ZMovementDirection.FastUp);
            movement.StartMoving(ZMovementDirection.Down);
            var moving = states.Last;
            movement.StopMoving();

            // Distinct keeps first-occurrence order: 100 at the start, 200 from the set, and 300
            // after one FastUp step, so FastUp adds 100. The stopped downward move is expected to
            // leave no other position.
            Assert.Equal(new[] { 100.0, 200, 300 }, states.Values.Select(s => s.ZPosition).Distinct());
            Assert.True(moving.IsMoving && !states.Last.IsMoving);
            Assert.Equal(ActionState.Idle, _host.ZStage.State.ActionState);
            Assert.Equal((true, false, 300.0), (moves.Last.IsAvailable, moves.Last.IsFixed, moves.Last.ZPosition));
            // The lock is applied on the host stage after the asserts above, and the position
            // model must report locked and not moving.
            _host.ZStage.Change(s => s.ActionState = ActionState.Locked);
            Assert.True(states.Last.IsLocked && !states.Last.IsMoving);
        }

        [Fact]
        public void LampsAndLightManager()
        {
            var lamp = new Lamp(_devices.ReflectedLamps);
            var lights = new Models.Device.LightManager(_host.Late.LightManager);
            var lampStates = Rec.Of(lamp.States);
            var lightStates = Rec.Of(lights.States);

            lamp.SetOnAsync(true).Wait();
            lamp.SetIntensityAsync(50).Wait();
            lights.SetReflected(true);
            lights.SetActiveTableId(2);

            Assert.Equal((true, 50.0, "%"), (lampStates.Last.IsOn, lampStates.Last.Intensity, lampStates.Last.UnitTerm));
            // The model holds 50 "%" while the host lamp is expected at 1, so the intensity is
            // converted on its way to the device.
            Assert.Equal(1, ((Host.Lamp)_host.Upright.ReflectedLamp).State.Intensity.Value);
            Assert.Equal((true, true, 2), (lightStates.Last.Reflected, lightStates.Last.Transmitted, lightStates.Last.ActiveTableId));
        }

        [Fact]
        public void RotationalLightSourceSwitchesModeRotationAndIntensity()
        {
            var source = new RotationalLightSource(_devices.RotationalLightSources);
            var states = Rec.Of(source.States);
            var pattern = Rec.Of(new RotationalPatternIndicator(source).States);

            source.SwitchOnAsync(true).Wait();
            source.SetModeAsync(1).Wait();
            source.SetRotationAsync(2).Wait();
            source.SetIntensity(128).Wait();

            var lamp = states.Last.DeviceState;
            // On is a plain flag, while Mode, Rotation and Intensity are read through Value.
            Assert.Equal((true, 1, 2, 128), (lamp.On, lamp.Mode.Value, lamp.Rotation.Value, lamp.Intensity.Value));
            Assert.Equal(ModelAvailability.Modifiable, states.Last.ModelAvailability);
            Assert.Equal(2, pattern.Last.Rotation);
        }

        [Fact]
        public void OpticalUnitsMoveAndReportTheirPositions()
        {
            // At this point the last nosepiece is the starting configuration's; the contrast,
            // oblique and depth changers below are taken the same way.
            var nosepiece = Rec.Of(_devices.Nosepieces).Last;
            var magnification = new Models.Device.MagnificationChanger(_devices.MagnificationChangers, _devices.MicroscopeFrames);
            var filter = new FilterWheel<IReflectedFilterWheel>(_devices.ReflectedFilterWheels);
            var aperture = new ApertureStop<IReflectedApertureStop>(_devices.ReflectedAperture);
            var collar = new Models.Device.CorrectionCollar(_devices.CollectionCollar);
            var dic = new DICAdjustment(_devices.DICSliders);
            var polarizer = new PolarizerAnalyzerAdjustment(_devices.PolarizationAngleChangers);
            var contrast = Rec.Of(_devices.ContrastEnhancementChangers).Last;
            var oblique = Rec.Of(_devices.ObliquePositionChangers).Last;
            var depth = Rec.Of(_devices.DepthOfFocusChangers).Last;

            nosepiece.SetPositionAsync(2).Wait();
            magnification.SetPositionAsync(1).Wait();
            filter.SetPositionAsync(1).Wait();
            aperture.SetPositionAsync(1).Wait();
            collar.SetRotationAsync(1.2).Wait();
            dic.SetPositionAsync(-3).Wait();
            polarizer.SetPositionAsync(2).Wait();
            contrast.SetStateAsync(ContrastEnhancementState.On).Wait();
            // Read right after its own set, before the later devices change.
            var contrastState = Rec.Of(contrast.States).Last;
            oblique.SetPositionAsync(ObliquePosition.Right).Wait();
            depth.SetDepthOfFocusAsync(DepthOfFocus.High).Wait();

            Assert.Equal(2, Rec.Of(nosepiece.States).Last.Position);
            Assert.Equal(1, Rec.Of(magnification.States).Last.Position);
            Assert.Equal(1, Rec.Of(filter.States).Last.Position);
            Assert.Equal(1, Rec.Of(aperture.States).Last.Position);
            Assert.Equal(1.2, Rec.Of(collar.States).Last.Value);
            Assert.Equal(-3, Rec.Of(dic.States).Last.Position);
            // The last entry of the polarizer's Angles is expected to be 90.
            Assert.Equal((2, 90.0), (Rec.Of(polarizer.States).Last.Position, Rec.Of(polarizer.States).Last.Angles.Last()));
            Assert.Equal(ContrastEnhancementState.On, contrastState);
            Assert.Equal(ObliquePosition.Right, Rec.Of(oblique.States).Last);
            Assert.Equal(DepthOfFocus.High, Rec.Of(depth.States).Last);
        }

        [Fact]
        public void ObservationMethodSelectsOnlySelectableMethods()
        {
            var selection = new ObservationMethodSelection(_host.Late.ObservationMethodManager);
            var states = Rec.Of(selection.States);

            selection.TrySelectObservationMethodAsync(2).Wait();
            selection.TrySelectObservationMethodAsync(3).Wait();
            selection.TrySetSequence(new[] { 2, 1 }).Wait();

            // Selecting 3 after 2 is expected to leave 2 active, so the model does not switch to
            // method 3.
            Assert.Equal(2, states.Last.ActiveObservationMethodId);
            Assert.Equal(new[] { 2, 1 }, ((ObservationMethodManager)_host.Late.ObservationMethodManager).Sequence);
        }

        [Fact]
        public void OpticalUnitsWithoutDeviceIgnoreMovesAndDropTheRemovedDevice()
        {
            var collar = new Models.Device.CorrectionCollar(_devices.CollectionCollar);
            var dic = new DICAdjustment(_devices.DICSliders);
            var collarStates = Rec.Of(collar.States);
            var dicStates = Rec.Of(dic.States);

            // After the switch to "Macro", the Upright DIC slider is moved on the host to 5, and
            // the magnification and polarizer moves run without a device; these must complete
            // without throwing.
            new Models.Device.DeviceConfiguration(_host.Late.DeviceConfigurationManager).TrySetConfigurationAsync("Macro").Wait();
            _host.Upright.DICSlider.SetPositionAsync(5).Wait();
            new Models.Device.MagnificationChanger(_devices.MagnificationChangers, _devices.MicroscopeFrames).SetPositionAsync(1).Wait();
            new PolarizerAnalyzerAdjustment(_devices.PolarizationAngleChangers).SetPositionAsync(1).Wait();
            collar.SetRotationAsync(1).Wait();
            dic.SetPositionAsync(1).Wait();

            Assert.Equal(ModelAvailability.Unavailable, collarStates.Last.ModelAvailability);
            // The DIC model no longer follows the Upright slider, so it stays at 0 despite the
            // host move to 5.
            Assert.Equal(0, dicStates.Last.Position);
        }

        [Fact]
        public void ChangersOfAPreviousConfigurationStopFollowingTheDevice()
        {
            // The starting configuration's depth changer is captured before the switch; its
            // recorded state must stay Low although an Upright device is moved afterwards.
            var depth = Rec.Of(Rec.Of(_devices.DepthOfFocusChangers).Last.States);

            new Models.Device.DeviceConfiguration(_host.Late.DeviceConfigurationManager).TrySetConfigurationAsync("Macro").Wait();
            // Match returns the first case as it is and null for the second, so this call needs
            // index 2 to hold the first case.
            _host.Upright.ReflectedAperture[2].Match(m => m, a => null).SetPositionAsync(1).Wait();

            Assert.Equal(DepthOfFocus.Low, depth.Last);
        }
    }
}
