/*
 * Exposes the map scanning settings of an IStgNavigator as MapScanState values and forwards type
 * changes to them.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Galsafen.Acquisition;

namespace AppComponents.Models.Acquisition
{
    /// <inheritdoc cref="ISelectMapScanArea" />
	internal class SelectMapScanArea : ISelectMapScanArea
    {
        private readonly IStgNavigator _stgNavigator;

        /// <summary>Initializes a new instance of the <see cref="SelectMapScanArea"/> class.</summary>
        public SelectMapScanArea(IStgNavigator stageNavigator)
        {
            _stgNavigator = stageNavigator ?? throw new ArgumentNullException(nameof(stageNavigator));

            // Each settings state yields a MapScanState built from its Position parameter, with
            // Value as the selected type and Definition as the list of types.
            States = stageNavigator.MapScanningSettings.State.Select(s => new MapScanState(s.Position));
        }

        /// <inheritdoc cref="ISelectMapScanArea.SetTypeAsync" />
        public Task SetTypeAsync(MapScanningType type) => _stgNavigator.MapScanningSettings.SetPositionAsync(type);

        /// <inheritdoc cref="ISelectMapScanArea.States" />
        public IObservable<MapScanState> States { get; }
    }
}
