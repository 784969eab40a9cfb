/*
 * Adapts a two-position multi-position device to an on/off contrast enhancement switch, with
 * position 1 as On and position 0 as Off in both directions. The constructor subscribes to the
 * device's state stream and republishes each reported position as a nullable state through a
 * behavior subject, so a new subscriber gets the latest value at once. Setting a state converts it
 * to a position and forwards it straight to the device; Dispose ends the device subscription.
 */
using System;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    internal sealed class ContrastEnhancementChanger : IContrastEnhancementChanger
    {
        private const int _offPosition = 0;
        private const int _onPosition = 1;
        /// <summary>
        /// Seeded with null, so subscribers get a value before the device has reported anything.
        /// </summary>
        private readonly BehaviorSubject<ContrastEnhancementState?> _states = new BehaviorSubject<ContrastEnhancementState?>(null);
        private readonly Xv.Device.IMultiPosition _model;
        private readonly IDisposable _subscription;

        public ContrastEnhancementChanger(IMultiPosition model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
            _subscription = _model.States.Subscribe(s => UpdateState(s));
        }

        public IObservable<ContrastEnhancementState?> States => _states;

        public void Dispose()
        {
            _subscription.Dispose();
        }

        public Task SetStateAsync(ContrastEnhancementState state)
        {
            return _model.SetPositionAsync(ConstrastEnhancementStateToMultiPosition(state));
        }

        /// <summary>
        /// Any value other than On, including values outside the enum, is sent as the off position
        /// 0.
        /// </summary>
        private int ConstrastEnhancementStateToMultiPosition(ContrastEnhancementState state)
        {
            switch (state)
            {
                case ContrastEnhancementState.On:
                    return _onPosition;
                case ContrastEnhancementState.Off:
                default:
                    return _offPosition;
            }
        }

        /// <summary>
        /// Positions other than 0 and 1 become null rather than Off; for example, a device
        /// reporting position 2 publishes null.
        /// </summary>
        private ContrastEnhancementState? MultiPositionToContrastEnhancementState(int position)
        {
            switch (position)
            {
                case _onPosition:
                    return ContrastEnhancementState.On;
                case _offPosition:
                    return ContrastEnhancementState.Off;
                default:
                    return null;
            }
        }

        private void UpdateState(IMultiPositionState state)
        {
            _states.OnNext(MultiPositionToContrastEnhancementState(state.Position.Value));
        }
    }
}
