/*
 * Publishes the zoom head tilt state and whether the Z stage sits away from the eucentric
 * position. The latest tilt axis, Z stage and nosepiece are combined; each change clears the inner
 * subscriptions and resubscribes to whichever state streams exist, recomputing through OnNext. A
 * missing tilt axis resets to the default state; the nosepiece stream only triggers recomputation.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using AppComponents.Extensions;
using Xv.Device;

namespace AppComponents.Models.Device
{
    /// <summary>
    /// Model class providing details of the <see cref="ITiltAxis"/>.
    /// </summary>
    public sealed class ZoomHeadTilt : IZoomHeadTilt, IDisposable
    {
        private static readonly ZoomHeadTiltState s_defaultState = new ZoomHeadTiltState(0, false, false, false);
        private readonly IDisposable _modelSubscription;
        private readonly IStageHelper _stageHelper;
        /// <summary>
        /// BehaviorSubject gives new subscribers the current state at once, starting from angle 0
        /// and all flags false.
        /// </summary>
        private readonly BehaviorSubject<ZoomHeadTiltState> _states = new BehaviorSubject<ZoomHeadTiltState>(s_defaultState);
        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoomHeadTilt"/>.
        /// </summary>
        public ZoomHeadTilt(IObservable<ITiltAxis> tiltAxis, IObservable<IZStage> zStages, IStageHelper stageHelper, IObservable<INosepiece> nosepieces)
        {
            if (tiltAxis == null) throw new ArgumentNullException(nameof(tiltAxis));
            if (zStages == null) throw new ArgumentNullException(nameof(zStages));
            if (nosepieces == null) throw new ArgumentNullException(nameof(nosepieces));

            _stageHelper = stageHelper ?? throw new ArgumentNullException(nameof(stageHelper));
            
            // CombineLatest waits for all three device streams to emit before anything beyond the
            // default is produced.
            _modelSubscription = tiltAxis.Select(t => t?.States).CombineLatest(
                zStages.Select(s => s?.States),
                nosepieces.Select(n => n?.States),
                (tilt, zStage, nosepiece)=> (tilt, zStage, nosepiece))
                .Subscribe(combined =>
                {
                    // Clearing first drops subscriptions to the previous devices' state streams
                    // before new ones are added.
                    _subscriptions.Clear();
                    if (combined.tilt == null)
                    {
                        _states.OnNext(s_defaultState);
                    }
                    else if (combined.zStage == null)
                    {
                        // Without a Z stage the Z state is null, so the eucentric flag comes out
                        // false.
                        _subscriptions.Add(combined.tilt.Subscribe(state => OnNext(state, null)));
                    }
                    else if (combined.nosepiece == null)
                    {
                        _subscriptions.Add(combined.tilt.CombineLatest(combined.zStage, (tiltState, zStageState) => (tiltState, zStageState))
                            .Subscribe(combinedState => OnNext(combinedState.tiltState, combinedState.zStageState)));
                    }
                    else
                    {
                        _subscriptions.Add(combined.tilt.CombineLatest(combined.zStage, combined.nosepiece,
                                (tiltState, zStageState, nosepiece) => (tiltState, zStageState, nosepiece))
                            .Subscribe(combinedState =>
                                OnNext(combinedState.tiltState, combinedState.zStageState)));
                    }
                });
        }
        
        /// <inheritdoc />
        public IObservable<ZoomHeadTiltState> States => _states;

        /// <inheritdoc />
        public void Dispose()
        {
            // The outer subscription is disposed first so no new inner subscriptions are added
            // after the clear.
            _modelSubscription.Dispose();
            _subscriptions.Clear();
        }

        private void OnNext(ITiltAxisState tiltState, IZStageState zStageState)
        {
            var position = _stageHelper.GetCurrentEucentricPosition();
            // True only when the helper has a eucentric position, the Z state has a position, and
            // the two are not approximately equal; no stored eucentric position gives false.
            var isZNotEucentric = position.HasValue && zStageState?.Position != null &&
                                  !zStageState.Position.Value.EqualsApproximately(position.Value);
            // The second argument is true for every tilt update, unlike the default state.
            _states.OnNext(new ZoomHeadTiltState(tiltState.Angle, true, tiltState.TiltLocked, isZNotEucentric));
        }
    }
}
