/*
 * Bundles the XY and Z stage position models and keeps the latest XY and Z stage devices from
 * their sources, so StopMovement can halt both. The constructor checks all four arguments for
 * null, and the device subscriptions live until Dispose.
 */
using System;
using System.Reactive.Disposables;

using Xv.Device;

namespace AppComponents.Models.Device
{
    public sealed class StageCoordinates : AppComponents.Models.Device.IStageCoordinates, IDisposable
    {
        #region Datamembers

        /// <summary>
        /// Replaced on each source emission; null until one arrives or when the source emits null,
        /// and StopMovement skips a null stage.
        /// </summary>
        IXYStage _xyStage;
        IZStage _zStage;
        readonly CompositeDisposable _subscription=new CompositeDisposable();

        #endregion Datamembers

        #region Constructors

        public StageCoordinates(IObservable<IXYStage> xyStage, IObservable<IZStage> zStage, XYStagePosition xyStagePosition, ZStagePosition zStagePosition)
        {
            if(xyStage==null)
                throw new ArgumentNullException(nameof(xyStage));

            if (zStage == null)
                throw new ArgumentNullException(nameof(zStage));

            XYStagePosition = xyStagePosition ?? throw new ArgumentNullException(nameof(xyStagePosition));
            ZStagePosition = zStagePosition ?? throw new ArgumentNullException(nameof(zStagePosition));

            _subscription.Add(xyStage.Subscribe(s => { _xyStage = s; }));
            _subscription.Add(zStage.Subscribe(s => { _zStage = s; }));
        }

        #endregion //Constructors

        #region Properties

        /// <summary>
        /// view model containing all information for the XY stage geometry
        /// </summary>
        public IXYStagePosition XYStagePosition { get; }

        /// <summary>
        /// view model containing all information for the Z stage geometry
        /// </summary>
        public IZStagePosition ZStagePosition { get; }

        #endregion Properties

        #region Methods

        public void Dispose()
        {
            _subscription?.Dispose();
        }

        public void StopMovement()
        {
            // Neither stop request is awaited, so the Z stop is sent without waiting for the XY
            // stop to finish.
            _xyStage?.StopMovingAsync();
            _zStage?.StopMovingAsync();
        }

        #endregion //Methods
    }
}
