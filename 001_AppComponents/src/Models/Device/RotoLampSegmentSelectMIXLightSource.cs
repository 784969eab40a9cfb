/*
 * Maps a rotational light source to a segment-type selector. Device states become
 * RotationSegmentState values whose segment type comes from the lamp's mode and on flag, together
 * with the current list of offered types. That list is rebuilt on each microscope frame, and a POL
 * frame group leaves out SegmentOff. Selecting a type switches the lamp off for SegmentOff, or
 * else switches it on and then sets the mode number for that segment.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;

using System.Windows.Threading;

using Xv.Device;

namespace AppComponents.Models.Device
{
    public sealed class RotoLampSegmentSelectMIXLightSource : AppComponents.Models.Device.IRotoLampSegmentSelect, IDisposable
    {
        #region Datamembers

        /// <summary>
        /// Microscope frame subscription; the only resource Dispose releases.
        /// </summary>
        readonly IDisposable _subscription;

        readonly IRotationalLightSource _model;

        #endregion //Datamembers

        #region Constructors

        public RotoLampSegmentSelectMIXLightSource(RotationalLightSource rotoLamp, IObservable<IMicroscopeFrame> microscopeFrames)
        {
            if (rotoLamp == null)
                throw new ArgumentNullException(nameof(rotoLamp));

            if (microscopeFrames == null)
                throw new ArgumentNullException(nameof(microscopeFrames));

            _model = rotoLamp;
            // AvailableSegmentTypes stays null until the first frame arrives.
            _subscription = microscopeFrames.Subscribe(f => UpdateAvailableSegmentTypes(f));

            States = rotoLamp.States.Select(s =>
            {
                var type = ConvertModeToSegmentType(s.DeviceState.Mode.Value, s.DeviceState.On);
                // AvailableSegmentTypes is read at each emission, so states after a frame change
                // carry the new list.
                return new RotationSegmentState(s.ModelAvailability, type, AvailableSegmentTypes, s.LabelText);
            });
            IsAvailables = rotoLamp.IsAvailables;
        }

        #endregion //Constructors

        #region Properties

        public IObservable<bool> IsAvailables { get; private set; }

        public System.Collections.Generic.IList<RotoLampSegmentType> AvailableSegmentTypes { get; private set; }

        public IObservable<RotationSegmentState> States { get; }

        #endregion //Properties

        #region Methods

        public void Dispose()
        {
            _subscription.Dispose();
        }
        public void SetActiveSegmentType(RotoLampSegmentType type)
        {
            // Invoke hands back the async lambda's task without waiting on it, so this method
            // returns at the first incomplete await rather than when the lamp has finished
            // switching.
            Dispatcher.CurrentDispatcher.Invoke(async () => await SwitchToSegmentTypeToModeAsync(type));
        }

        void UpdateAvailableSegmentTypes(IMicroscopeFrame frame)
        {
            // POL frames offer only the four segment sizes; any other frame group or a null frame
            // adds SegmentOff first.
            if (frame != null && frame.FrameGroup == FrameGroup.POL)
                AvailableSegmentTypes = new System.Collections.Generic.List<RotoLampSegmentType>
                {
                    RotoLampSegmentType.Segment90, RotoLampSegmentType.Segment180, RotoLampSegmentType.Segment2x90, RotoLampSegmentType.Segment360
                };
            else
                AvailableSegmentTypes = new System.Collections.Generic.List<RotoLampSegmentType>
                {
                    RotoLampSegmentType.SegmentOff, RotoLampSegmentType.Segment90, RotoLampSegmentType.Segment180, RotoLampSegmentType.Segment2x90, RotoLampSegmentType.Segment360
                };
        }

        RotoLampSegmentType ConvertModeToSegmentType(int mode, bool isEnabled)
        {
            // A lamp that is off reads as SegmentOff whatever its mode; modes 0 to 3 map to 90,
            // 180, 2x90 and 360, and any other mode also reads as SegmentOff.
            if (isEnabled)
            {
                switch (mode)
                {
                    case 0: return RotoLampSegmentType.Segment90;
                    case 1: return RotoLampSegmentType.Segment180;
                    case 2: return RotoLampSegmentType.Segment2x90;
                    case 3: return RotoLampSegmentType.Segment360;
                }
            }

            return RotoLampSegmentType.SegmentOff;
        }

        async Task SwitchToSegmentTypeToModeAsync(RotoLampSegmentType type)
        {
            if (_model == null)
                return;

            if (type == RotoLampSegmentType.SegmentOff)
            {
                await _model.SwitchOnAsync(false);
                return;
            }

            // The lamp is switched on before the mode is set; mode numbers match
            // ConvertModeToSegmentType, for example Segment2x90 sets mode 2.
            await _model.SwitchOnAsync(true);

            switch (type)
            {
                case RotoLampSegmentType.Segment90:
                    await _model.SetModeAsync(0);
                    break;
                case RotoLampSegmentType.Segment180:
                    await _model.SetModeAsync(1);
                    break;
                case RotoLampSegmentType.Segment2x90:
                    await _model.SetModeAsync(2);
                    break;
                case RotoLampSegmentType.Segment360:
                    await _model.SetModeAsync(3);
                    break;
            }
        }
        #endregion //Methods as
    }
}
