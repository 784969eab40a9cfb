/*
 * Exposes the position of whichever XY stage was supplied last as a stream of position states and
 * forwards moves and zero-offset calls. Each new stage replaces the inner stream in a one-item
 * replay subject that States switches to; a null stage yields one Unavailable state. Stage updates
 * pass through UpdateState, which also caches the last X and Y so single-axis moves keep the other
 * axis. Zero-offset calls go straight to the stage helper.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Xv.Device;

namespace AppComponents.Models.Device
{
    /// <summary>
    /// XYStagePosition model class.
    /// </summary>
    public sealed class XYStagePosition : IXYStagePosition, IDisposable
    {
        private readonly IStageHelper _stageHelper;
        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();
        private readonly ReplaySubject<IObservable<XYStagePositionState>> _states = new ReplaySubject<IObservable<XYStagePositionState>>(1);

        private IXYStage _xyStage;
        private double _xPosition, _yPosition;
        /// <summary>
        /// Captured when a stage arrives; used by UpdateState to choose Part, Wafer or
        /// Unconfigured.
        /// </summary>
        private DriveType _driveType;
        
        public XYStagePosition(IObservable<IXYStage> xyStage, IStageHelper stageHelper)
        {
            if (xyStage == null) throw new ArgumentNullException(nameof(xyStage));
            _stageHelper = stageHelper ?? throw new ArgumentNullException(nameof(stageHelper));
            States = _states.Switch();
            _subscriptions.Add(
                xyStage.Subscribe(
                    stage =>
                    {
                        _xyStage = stage;
                        if (_xyStage == null)
                        {
                            _driveType = DriveType.Unconfigured;
                            _states.OnNext(Observable.Return(new XYStagePositionState(StagePositionType.Unavailable,
                                false, false, 0, 0, 0, 0, 0, 0)));
                        }
                        else
                        {
                            _driveType = _xyStage.DriveType;
                            // DistinctUntilChanged drops updates whose mapped state equals the
                            // previous one, so repeated device notifications reach subscribers
                            // once.
                            _states.OnNext(_xyStage.States
                                .Select(stageState => UpdateState(stageState))
                                .DistinctUntilChanged());
                        }
                    }));
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            _subscriptions.Dispose();
            _states.Dispose();
        }

        /// <inheritdoc />
        public IObservable<XYStagePositionState> States { get; }

        /// <inheritdoc/>
        public void SetXPosition(double position)
        {
             // Y comes from the last reported state: after a state with X 5 and Y 7,
             // SetXPosition(3) requests (3, 7). Before any state both cached values are 0.
             _xyStage.SetPositionAsync(new XYPosition(position, _yPosition));
        }

        /// <inheritdoc/>
        public void SetYPosition(double position)
        {
            _xyStage.SetPositionAsync(new XYPosition(_xPosition, position));
        }

        /// <inheritdoc />
        public XYPosition GetZeroOffset()
        {
            return _stageHelper.GetZeroOffsetXY();
        }

        /// <inheritdoc />
        public void SetZero()
        {
            _stageHelper.SetZeroXY();
        }

        /// <inheritdoc />
        public void ResetZero()
        {
            _stageHelper.ResetZeroXY();
        }
        
        private XYStagePositionState UpdateState(IXYStageState stageState)
        {
            // A missing position or Unavailable action state maps to Unconfigured with all limits
            // and positions 0; the Unavailable type is kept for a missing stage.
            if (stageState.Position == null || stageState.ActionState == ActionState.Unavailable)

            {
                return new XYStagePositionState(StagePositionType.Unconfigured,
                    false, false, 0, 0, 0, 0, 0, 0);
            }

            var type = _driveType == DriveType.Part ? StagePositionType.Part : _driveType == DriveType.Wafer ? StagePositionType.Wafer : StagePositionType.Unconfigured;
            bool locked = stageState.ActionState == ActionState.Locked;
            // Only Forwards or Backwards count as moving; Locked sets the locked flag instead.
            bool moving = stageState.ActionState == ActionState.Forwards || stageState.ActionState == ActionState.Backwards;
            
            // Caching happens only on valid states, so the setters keep using the last good
            // coordinates.
            _xPosition = stageState.Position.X.Value;
            _yPosition = stageState.Position.Y.Value;
            return new XYStagePositionState(type, locked, moving, stageState.Position.X.Definition.Minimum,
                stageState.Position.Y.Definition.Minimum, stageState.Position.X.Definition.Maximum,
                stageState.Position.Y.Definition.Maximum, _xPosition, _yPosition);
        }
            
    }
}
