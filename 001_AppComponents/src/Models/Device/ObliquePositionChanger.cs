/*
 * Translates a multi-position device into a two-way oblique control. The constructor subscribes to
 * the device states, and each reported position is mapped to a nullable ObliquePosition and pushed
 * into a BehaviorSubject; writes map the enum back to a device position number. Dispose ends the
 * device subscription only.
 */
using System;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    sealed class ObliquePositionChanger : AppComponents.Models.Device.IObliquePositionChanger
    {
        #region Datamembers

        /// <summary>
        /// Device position numbers for the two oblique directions; any other position reads as
        /// null.
        /// </summary>
        const int _leftPosition = 2;
        const int _rightPosition = 3;

        /// <summary>
        /// Starts as null so subscribers get a value before the device reports, then receive the
        /// latest mapped position.
        /// </summary>
        readonly BehaviorSubject<ObliquePosition?> _states = new BehaviorSubject<ObliquePosition?>(null);

        readonly IMultiPosition _model;
        readonly IDisposable _subscription;

        #endregion //Datamembers

        #region Constructors

        public ObliquePositionChanger(IMultiPosition model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
            _subscription = _model.States.Subscribe(s => UpdateState(s));
        }

        #endregion //Constructors

        #region Properties

        public IObservable<ObliquePosition?> States => _states;

        #endregion //Properties

        #region Methods

        public void Dispose()
        {
            _subscription.Dispose();
        }

        public Task SetPositionAsync(ObliquePosition position)
        {
            return _model.SetPositionAsync(ObliquePositionToMultiPosition(position));
        }

        private ObliquePosition? MultiPositionToObliquePosition(int position)
        {
            switch (position)
            {
                case _rightPosition:
                    return ObliquePosition.Right;

                case _leftPosition:
                    return ObliquePosition.Left;
            }

            // Positions other than 2 and 3, for example 1, yield null, meaning neither oblique
            // direction is active.
            return null;
        }

        private int ObliquePositionToMultiPosition(ObliquePosition position)
        {
            // Any value other than Left, including Right, maps to position 3.
            return position == ObliquePosition.Left ? _leftPosition : _rightPosition;
        }

        private void UpdateState(IMultiPositionState state)
        {
            _states.OnNext(MultiPositionToObliquePosition(state.Position.Value));
        }

        #endregion //Methods
    }
}
