using System.Collections.Generic;
using System.Reactive.Linq;
using Galsafen.Acquisition;

namespace AppComponents.Models.Acquisition
{
    /// <summary>State of the <see cref="ISelectMapScanArea" />.</summary>
	public readonly struct MapScanState
	{
	    /// <summary>The selected <see cref="MapScanningType" />.</summary>
		public MapScanningType MapScanningType { get; }

	    /// <summary>All available <see cref="MapScanningType">MapScanningTypes</see>.</summary>
		public IReadOnlyList<MapScanningType> Types { get; }

		/// <summary>Initializes a new instance of the <see cref="MapScanState"/> struct.</summary>
        internal MapScanState(IMapScanningStateParameter parameter)
		{
			MapScanningType = parameter.Value;
			Types = parameter.Definition;
        }
	}
}
