/*
 * Maps a three-position multi-position device to a depth-of-focus setting: position 0 is Low, 1 is
 * High and 2 is Medium. The constructor subscribes to the device's states and republishes each
 * position as a DepthOfFocus value through a behavior subject seeded with Low, so subscribers see
 * Low until the device first reports. Setting a depth converts it back to a position and forwards
 * the call to the device.
 */
using System;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    internal sealed class DepthOfFocusChanger : IDepthOfFocusChanger
    {
        /// <summary>
        /// The positions are not in ascending order of depth: High is 1 and Medium is 2.
        /// </summary>
        private const int _highPosition = 1;
        private const int _lowPosition = 0;
        private const int _mediumPosition = 2;
        private readonly BehaviorSubject<DepthOfFocus> _states = new BehaviorSubject<DepthOfFocus>(DepthOfFocus.Low);
        private readonly Xv.Device.IMultiPosition _model;
        private readonly IDisposable _subscription;

        public DepthOfFocusChanger(IMultiPosition model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
            _subscription = _model.States.Subscribe(s => UpdateState(s));
        }

        public IObservable<DepthOfFocus> States => _states;

        public void Dispose()
        {
            _subscription.Dispose();
        }

        public Task SetDepthOfFocusAsync(DepthOfFocus depth)
        {
            return _model.SetPositionAsync(DepthOfFocusToMultiPosition(depth));
        }

        /// <summary>
        /// Low and any value outside the enum both go to position 0.
        /// </summary>
        private int DepthOfFocusToMultiPosition(DepthOfFocus depth)
        {
            switch (depth)
            {
                case DepthOfFocus.Medium:
                    return _mediumPosition;
                case DepthOfFocus.High:
                    return _highPosition;
                case DepthOfFocus.Low:
                default:
                    return _lowPosition;
            }
        }

        /// <summary>
        /// Unknown positions fall back to Low; for example, position 5 publishes Low, whereas the
        /// contrast changer publishes null in that case.
        /// </summary>
        private DepthOfFocus MultiPositionToDepthOfFocus(int position)
        {
            switch (position)
            {
                case _mediumPosition:
                    return DepthOfFocus.Medium;
                case _highPosition:
                    return DepthOfFocus.High;
                default:
                    return DepthOfFocus.Low;
            }
        }

        private void UpdateState(IMultiPositionState state)
        {
            _states.OnNext(MultiPositionToDepthOfFocus(state.Position.Value));
        }
    }
}
