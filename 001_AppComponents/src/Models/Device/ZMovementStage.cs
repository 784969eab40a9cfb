/*
 * Drives a Z stage in single steps or continuous moves and publishes its travel state, taking the
 * frame's inverted and fixed-Z flags into account. Frame flags are combined with the latest
 * stage's state stream, and each combination pushes a mapped inner stream into a one-item replay
 * subject that States switches to. That mapping also stores the position and frame flags the move
 * methods read to pick targets and direction.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    /// <summary>
    /// ZMovementStage class.
    /// </summary>
    public sealed class ZMovementStage : IZMovement, IDisposable
    {
        private readonly IStageHelper _stageHelper;
        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();
        private readonly ReplaySubject<IObservable<ZMovementState>> _states = new ReplaySubject<IObservable<ZMovementState>>(1);

        private IZStage _zStage;
        private double _zPosition;
        private bool _isFixed, _isInverted;
        /// <summary>
        /// Starting completed lets the first move run; StopMoving replaces it whatever its state.
        /// </summary>
        private Task _lastTask = Task.CompletedTask;

        /// <summary>
        /// Public Constructor.
        /// </summary>
        public ZMovementStage(IObservable<IZStage> zStages, IObservable<IMicroscopeFrame> frames,
            IStageHelper stageHelper)
        {
            _stageHelper = stageHelper ?? throw new ArgumentNullException(nameof(stageHelper));

            States = _states.Switch();
            _subscriptions.Add(
                frames.Select(f => (f != null && f.Inverted, f != null && f.FixedZStage))
                    .CombineLatest(
                        zStages.Select(s =>
                        {
                            // The stage is stored inside the selector, so move calls see it as
                            // soon as it arrives; a null stage gives a null states stream.
                            _zStage = s;
                            return s == null ? null : s.States;
                        }),
                        (frameInfo, states) => (frameInfo, states)).Subscribe(combined =>
                    {
                        if (combined.states == null)
                        {
                            // Without a stage an empty stream is published, so States emits
                            // nothing until a stage appears.
                            _states.OnNext(Observable.Empty<ZMovementState>());
                            return;
                        }

                        _states.OnNext(combined.states.Select(state =>
                                {
                                    // Unavailable or missing position yields zero limits and
                                    // position with the frame flags and all three trailing flags
                                    // false.
                                    if (state.ActionState == ActionState.Unavailable || state.Position == null)
                                        return new ZMovementState(0,0,0,combined.frameInfo.Item1, combined.frameInfo.Item2,
                                            false, false,
                                            false);

                                    var min = state.Position.Definition.Minimum;
                                    var max = state.Position.Definition.Maximum; 

                                    _isInverted = combined.frameInfo.Item1;
                                    _isFixed = combined.frameInfo.Item2;

                                    var inverted = _isFixed && !_isInverted;

                                    _zPosition = state.Position.Value;
                                    // With min 0, max 10 and position 10 in a normal frame, the
                                    // seventh argument is false and the eighth true; for a fixed,
                                    // non-inverted frame the two checks swap.
                                    return new ZMovementState(
                                        min,
                                        max,
                                        _zPosition,
                                        _isInverted,
                                        _isFixed,
                                        true,
                                        inverted ? _zPosition > min : _zPosition < max,
                                        inverted ? _zPosition < max : _zPosition > min);
                                })
                                .DistinctUntilChanged());
                    })
            );
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            _subscriptions.Dispose();
        }

        /// <inheritdoc />
        public IObservable<ZMovementState> States { get; }

        /// <inheritdoc/>
        public void MoveSingleStep(ZMovementDirection direction)
        {
            // A step is skipped, not queued, while the last task is still running or no stage is
            // set.
            if (!_lastTask.IsCompleted || _zStage == null) return;
            var step = direction == ZMovementDirection.FastUp || direction == ZMovementDirection.FastDown
                ? _stageHelper.GetBigStepZ()
                : _stageHelper.GetSmallStepZ();
            // Target is the last reported position plus the signed step; Up with a small step of 2
            // from 5 in a normal frame goes to 7.
            _lastTask = _zStage.SetPositionAsync(_zPosition + GetNextStep(direction, step));
        }

        /// <inheritdoc/>
        public void StartMoving(ZMovementDirection direction)
        {
            if (!_lastTask.IsCompleted || _zStage == null) return;
            var speed = direction == ZMovementDirection.FastUp || direction == ZMovementDirection.FastDown
                ? _stageHelper.GetHighSpeedZ()
                : _stageHelper.GetLowSpeedZ();
            _lastTask = _zStage.MoveDirectionAsync(GetNextMovement(direction), speed);
        }

        /// <inheritdoc/>
        public void StopMoving()
        {
            if (_zStage != null) _lastTask = _zStage.StopMovingAsync();
        }

        private double GetNextStep(ZMovementDirection direction, double step)
        {
            // c is 1 for Up and FastUp, -1 otherwise; dir is -1 only for a fixed, non-inverted
            // frame, so FastDown there gives a positive step.
            var c = direction == ZMovementDirection.Up || direction == ZMovementDirection.FastUp ? 1 : -1;
            var dir = _isFixed ? (_isInverted ? 1 : -1) : 1;
            return c * dir * step;
        }

        private ZLimit GetNextMovement(ZMovementDirection direction)
        {
            // A unit step of 1 selects the Max limit, anything else Min; Up on a fixed,
            // non-inverted frame gives -1 and so Min.
            return GetNextStep(direction, 1) == 1 ? ZLimit.Max : ZLimit.Min;
        }
    }
}
