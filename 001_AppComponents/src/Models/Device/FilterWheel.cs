/*
 * Wraps a changing filter wheel source into one stream of FilterWheelState values. Each emitted
 * wheel becomes the current model, and its state stream, mapped to FilterWheelState, is pushed
 * into a one-item replay subject. Switch then forwards only the newest inner stream, so
 * subscribers follow whichever wheel arrived last. A null wheel yields a single Unavailable state,
 * and position requests go to the current model or complete at once.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public sealed class FilterWheel<T> : AppComponents.Models.Device.IFilterWheel where T : class
    {
        #region Datamembers

        readonly CompositeDisposable _disposables = new CompositeDisposable();
        /// <summary>
        /// Holds the latest inner state stream; a replay size of one lets subscribers that arrive
        /// after a wheel was emitted still receive its stream.
        /// </summary>
        readonly ReplaySubject<IObservable<FilterWheelState>> _states = new ReplaySubject<IObservable<FilterWheelState>>(1);
        /// <summary>
        /// Set on each source emission and read by SetPositionAsync and the state mapping, so both
        /// act on the most recently emitted wheel.
        /// </summary>
        IFilterwheel _model;

        #endregion //Datamembers

        #region Constructors

        public FilterWheel(IObservable<IFilterwheel> filterwheels)
        {
            if (filterwheels == null)
                throw new ArgumentNullException(nameof(filterwheels));

            // IFilterwheel can be null which means that the filter
            // wheel is not available
            States = _states.Switch();

            // Due to the fact that the filter wheel is dynamic it is paramount
            // to immediately change when a new filter wheel is being emited
            _disposables.Add(filterwheels.Subscribe(filterwheel =>
            {
                _model = filterwheel;

                if (_model != null)
                {
                    // Automatic drive or a Clicking action gives Readonly; otherwise SemiAutomatic
                    // drive or an Inactive action gives Modifiable; anything else gives Readonly.
                    // The lambda reads the _model field, not the captured wheel.
                    _states.OnNext(_model.States.Select(s => new FilterWheelState(
                        s.Position.Definition, s.Position.Value,
                        _model == null ? ModelAvailability.Readonly : (_model.DriveType == DriveType.Automatic || s.ActionState == ActionState.Clicking) ? ModelAvailability.Readonly : _model.DriveType == DriveType.SemiAutomatic || s.ActionState == ActionState.Inactive ? ModelAvailability.Modifiable : ModelAvailability.Readonly, _model.UnitName)));
                }
                else
                {
                    _states.OnNext(Observable.Return(new FilterWheelState(null, 0, ModelAvailability.Unavailable)));
                }
            }));
            _disposables.Add(_states);

            // Not shared or replayed: each subscriber subscribes to the source again, getting true
            // for a present wheel and false for null.
            IsAvailables = filterwheels.Select(filterwheel => filterwheel != null);
        }

        #endregion //Constructors

        #region Properties

        public IObservable<bool> IsAvailables { get; private set; }

        public IObservable<FilterWheelState> States { get; }

        #endregion //Properties

        #region Methods

        public void Dispose()
        {
            _disposables.Dispose();
        }

        /// <summary>
        /// Sets the position of model.
        /// </summary>
        /// <param name="position">new position</param>
        public Task SetPositionAsync(int position)
        {
            // With no wheel present the request is dropped and a completed task is returned, so
            // callers can await without a null check.
            return _model?.SetPositionAsync(position) ?? Task.CompletedTask;
        }

        #endregion //Methods
    }
}
