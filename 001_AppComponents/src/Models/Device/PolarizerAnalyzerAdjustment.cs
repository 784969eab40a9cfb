/*
 * Exposes polarizer and analyzer angles from a changing angle-changer source as one state stream.
 * Each newly emitted changer replaces the previous one: the old state subscription is disposed,
 * and the new changer's states are converted into PolarizerAnalyzerState values pushed into a
 * BehaviorSubject. A null changer resets the stream to a default state, and position requests go
 * to the current changer or complete at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Galsafen;
using Xv.Device;

namespace AppComponents.Models.Device
{
    /// <summary>
    /// This model represents the position of the polarizer and analyzer.
    /// </summary>
    public sealed class PolarizerAnalyzerAdjustment : AppComponents.Models.Device.IPolarizerAnalyzerAdjustment
    {
        #region Datamembers

        /// <summary>
        /// Default state with angle 0, a one-item angle list holding 0, and the active flag false;
        /// used at start and whenever the changer becomes null.
        /// </summary>
        static readonly PolarizerAnalyzerState s_default = new PolarizerAnalyzerState(0, new List<double>{0}, false);

        readonly IDisposable _modelSubscription;
        readonly BehaviorSubject<PolarizerAnalyzerState> _states = new BehaviorSubject<PolarizerAnalyzerState>(s_default);

        IPolarizationAngleChanger _polarizationAngleChanger;
        IDisposable _stateSubscription;

        #endregion //Datamembers

        #region Constructors

        public PolarizerAnalyzerAdjustment(IObservable<IPolarizationAngleChanger> polarizationAngleChanger)
        {
            if (polarizationAngleChanger == null)
                throw new ArgumentNullException(nameof(polarizationAngleChanger));

            _modelSubscription = polarizationAngleChanger.Subscribe(changer =>
            {
                _polarizationAngleChanger = changer;
                // Dropping the old subscription first keeps a replaced changer from pushing states
                // after the new one takes over.
                _stateSubscription?.Dispose();
                _stateSubscription = null;

                if (_polarizationAngleChanger == null)
                {
                    _states.OnNext(s_default);
                    return;
                }

                _stateSubscription = _polarizationAngleChanger.States.Subscribe(
                    state => _states.OnNext(new PolarizerAnalyzerState(state.Angle.Value, ConvertDefinitionToAngles(state.Angle.Definition), state.ActionState == ActionState.Active)));
            });
        }

        #endregion //Constructors

        #region Properties

        public IObservable<PolarizerAnalyzerState> States => _states;

        #endregion //Properties

        #region Methods

        public void Dispose()
        {
            _modelSubscription.Dispose();
            _stateSubscription?.Dispose();
        }

        public Task SetPositionAsync(int position)
        {
            // Task.FromResult(0) gives an already completed task when no changer is present.
            return _polarizationAngleChanger?.SetPositionAsync(position) ?? Task.FromResult(0);
        }

        private IEnumerable<double> ConvertDefinitionToAngles(IReadOnlyList<IDoubleUnit> definition)
        {
            // Deferred projection: the values are read from the definition each time the sequence
            // is enumerated.
            return definition.Select(d => d.Value);
        }

        #endregion //Methods
    }
}
