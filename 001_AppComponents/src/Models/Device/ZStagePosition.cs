/*
 * Publishes the position of whichever Z stage arrived last and forwards position and zero-offset
 * requests. Each new stage pushes its mapped, de-duplicated state stream into a one-item replay
 * subject that States switches to; a null stage publishes one Unavailable state. UpdateState maps
 * each device state and caches the Z value; zero-offset calls go straight to the stage helper.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Xv.Device;

namespace AppComponents.Models.Device
{
    /// <summary>
    /// ZStagePosition model class.
    /// </summary>
    public sealed class ZStagePosition : IZStagePosition, IDisposable
    {
        private readonly IStageHelper _stageHelper;
        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();
        private readonly ReplaySubject<IObservable<ZStagePositionState>> _states = new ReplaySubject<IObservable<ZStagePositionState>>(1);

        private IZStage _zStage;
        private double _zPosition;
        /// <summary>
        /// Set when a stage arrives, Unconfigured for a null stage; read by UpdateState to choose
        /// the position type.
        /// </summary>
        private DriveType _driveType;

        public ZStagePosition(IObservable<IZStage> zStage, IStageHelper stageHelper)
        {
            if (zStage == null) throw new ArgumentNullException(nameof(zStage));
            _stageHelper = stageHelper ?? throw new ArgumentNullException(nameof(stageHelper));
            States = _states.Switch();
            _subscriptions.Add(
                zStage.Subscribe(stage =>
                {
                    _zStage = stage;
                    if (_zStage == null)
                    {
                        _driveType = DriveType.Unconfigured;
                        _states.OnNext(Observable.Return(new ZStagePositionState(StagePositionType.Unavailable,
                            false, false,0, 0, 0)));
                    }
                    else
                    {
                        _driveType = stage.DriveType;
                        // Repeated identical mapped states are dropped by DistinctUntilChanged.
                        _states.OnNext(_zStage.States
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
        public IObservable<ZStagePositionState> States { get; }

        /// <inheritdoc/>
        public void SetZPosition(double position)
        {
            _zStage.SetPositionAsync(position);
        }

        /// <inheritdoc />
        public double GetZeroOffset()
        {
            return _stageHelper.GetZeroOffsetZ();
        }

        /// <inheritdoc />
        public void SetZero()
        {
            _stageHelper.SetZeroZ();
        }

        /// <inheritdoc />
        public void ResetZero()
        {
            _stageHelper.ResetZeroZ();
        }

        private ZStagePositionState UpdateState(IZStageState stageState)
        {
            // A missing position or Unavailable action gives type Unconfigured with limits and
            // position 0, unlike the Unavailable type used when there is no stage.
            if (stageState.Position == null || stageState.ActionState == ActionState.Unavailable)

            {
                return new ZStagePositionState(StagePositionType.Unconfigured,
                    false, false,0, 0, 0);
            }

            // Drive types Part and Wafer map to the same-named types; every other drive type maps
            // to Unconfigured.
            var type = _driveType == DriveType.Part ? StagePositionType.Part : _driveType == DriveType.Wafer ? StagePositionType.Wafer : StagePositionType.Unconfigured;
            bool locked = stageState.ActionState == ActionState.Locked;
            // Locked and moving come from the same action state, so at most one of them is true.
            bool moving = stageState.ActionState == ActionState.Forwards ||
                          stageState.ActionState == ActionState.Backwards;

            // _zPosition is only updated on valid states and keeps the last good value otherwise.
            _zPosition = stageState.Position.Value;
            return new ZStagePositionState(
                type,
                locked,
                moving,
                stageState.Position.Definition.Minimum,
                stageState.Position.Definition.Maximum, _zPosition);
        }
    }
}
