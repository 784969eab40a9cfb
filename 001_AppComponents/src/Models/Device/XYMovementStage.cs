/*
 * Moves an XY stage in eight directions, either by one step or continuously. Subscriptions keep
 * the current stage, its last reported position, the movement type and the step size in fields;
 * MoveSingleStep computes a target from these and StartMoving starts a directional move. Both are
 * ignored while the previous stage task is still running or no stage is present, and StopMoving
 * replaces the tracked task with the stop request.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public sealed class XYMovementStage : IXYMovement
    {
        #region Datamembers

        /// <summary>
        /// Unit direction vectors in which Down is +y and Up is -y; each is scaled by the step on
        /// its axis.
        /// </summary>
        static readonly Dictionary<XYMovementDirection, XYPosition> s_directionMap = new Dictionary<XYMovementDirection, XYPosition>
        {
            {XYMovementDirection.Down, new XYPosition(0, 1)},
            {XYMovementDirection.DownLeft, new XYPosition(-1, 1)},
            {XYMovementDirection.DownRight, new XYPosition(1, 1)},
            {XYMovementDirection.Left,  new XYPosition(-1, 0)},
            {XYMovementDirection.Right, new XYPosition(1, 0)},
            {XYMovementDirection.Up, new XYPosition(0, -1)},
            {XYMovementDirection.UpLeft, new XYPosition(-1, -1)},
            {XYMovementDirection.UpRight, new XYPosition(1, -1)}
        };

        readonly IStageMovementType _stageMovementTypeModel;
        readonly IStageHelper _stageHelper;
        IXYStage _xyStage;
        double _xPosition;
        double _yPosition;
        StageMovement _stageMovement;
        double _stepSize;
        readonly CompositeDisposable _subscriptions = new CompositeDisposable();
        /// <summary>
        /// Holds the position subscription of the current stage; assigning a new one disposes the
        /// previous, so only the latest stage updates the position fields.
        /// </summary>
        readonly SerialDisposable _stateSubscription = new SerialDisposable();
        /// <summary>
        /// Last task sent to the stage; starts completed so the first move is accepted.
        /// </summary>
        Task _lastTask = Task.CompletedTask;

        #endregion //Datamembers

        #region Constructors

        public XYMovementStage(IObservable<IXYStage> xyStage, StageMovementType stageMovementTypeModel, StageStepSize stageStepSize, IStageHelper stageHelper)
        {
            _stageMovementTypeModel = stageMovementTypeModel ?? throw new ArgumentNullException(nameof(stageMovementTypeModel));
            _stageHelper = stageHelper ?? throw new ArgumentNullException(nameof(stageHelper));

            _subscriptions.Add(xyStage.Subscribe(s =>
            {
                _xyStage = s;
                // States without a position are skipped, so the fields keep the last known
                // coordinates. A null stage assigns null, which ends the old subscription.
                _stateSubscription.Disposable = _xyStage?.States.Where(c => c.Position != null).Subscribe(d =>
                {
                    _xPosition = d.Position.X.Value;
                    _yPosition = d.Position.Y.Value;
                });
            }));

            _subscriptions.Add(stageMovementTypeModel.ActiveMovementTypes.Subscribe(s => { _stageMovement = s; }));
            _subscriptions.Add(stageStepSize.StepSizeStates.Subscribe(s => { _stepSize = s.StepSize; }));
        }

        #endregion //Constructors

        #region Properties

        public IObservable<StageMovement> ActiveMovementTypes => _stageMovementTypeModel.ActiveMovementTypes;

        #endregion //Properties

        #region Methods

        public void Dispose()
        {
            _stateSubscription.Dispose();
            _subscriptions.Dispose();
        }

        public void MoveSingleStep(XYMovementDirection direction, MovementSpeed speed)
        {
            // Drops the request rather than queuing it while a move is still running.
            if (!_lastTask.IsCompleted || _xyStage == null)
                return;

            double deltaX = 0; double deltaY = 0;
            if (_stageMovement == StageMovement.Arbitrary)
            {
                // Arbitrary uses the helper's small or big step by speed; FieldOfView uses the
                // current view's width and height, StepSize the same step on both axes, and any
                // other type leaves both at 0.
                deltaX = speed == MovementSpeed.Slow ? _stageHelper.GetSmallStepXY().X : _stageHelper.GetBigStepXY().X;
                deltaY = speed == MovementSpeed.Slow ? _stageHelper.GetSmallStepXY().Y : _stageHelper.GetBigStepXY().Y;
            }
            else if (_stageMovement == StageMovement.FieldOfView)
            {
                var rect = _stageHelper.GetCurrentFOV();
                deltaX = rect.Width;
                deltaY = rect.Height;
            }
            else if (_stageMovement == StageMovement.StepSize)
            {
                deltaX = _stepSize;
                deltaY = _stepSize;
            }

            var directionProperties = s_directionMap[direction];
            // Position (100, 200), step size 50 and direction UpLeft (-1, -1) give the target (50,
            // 150).
            _lastTask = _xyStage.SetPositionAsync(new XYPosition(_xPosition + directionProperties.X * deltaX, _yPosition + directionProperties.Y * deltaY), null, true);
        }

        public void StartMoving(XYMovementDirection direction, MovementSpeed speed)
        {
            if (!_lastTask.IsCompleted || _xyStage == null)
                return;

            var speedValue = speed == MovementSpeed.Slow ? _stageHelper.GetLowSpeedXY() : _stageHelper.GetHighSpeedXY();           
            _lastTask = _xyStage.MoveDirectionAsync(s_directionMap[direction], speedValue);
        }

        public void StopMoving()
        {
            // Stop is sent even while another task runs, and becomes the tracked task, so new
            // moves wait until it completes.
            if (_xyStage != null)
                _lastTask = _xyStage.StopMovingAsync();
        }

        #endregion //Methods
    }
}
