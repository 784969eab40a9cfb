/*
 * Tracks which measurement switches are available. It takes 28 two-dimensional measurement
 * switches as favourite candidates, plus one extra switch that counts only for availability. Each
 * switch's runtime type starts unavailable and is updated from that switch's state stream.
 * Favourites are filtered against this map when enumerated, and single types can be looked up
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppComponents.Commands;
using AppComponents.Switches;
using Xv.Commands;

namespace AppComponents.Models.Measurement
{
    public class Available2dMeasurements : IDisposable
    {
        private readonly IEnumerable<ISwitch> _allAvailableFavSwitches;
        private readonly IEnumerable<ISwitch> _allAvailableSwitches;

        private readonly System.Reactive.Disposables.CompositeDisposable _disposables = new System.Reactive.Disposables.CompositeDisposable();
        /// <summary>
        /// Keyed by each switch's runtime type, not by the interface it was requested with; looking
        /// up any other type throws KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<Type, bool> _availability = new Dictionary<Type, bool>();

        public Available2dMeasurements(ICommandSupplier commandSupplier)
        {
            var switches2d = new List<ISwitch>
            {
                commandSupplier.GetSwitch<IMeasure3PointAngleSwitch>(),
                commandSupplier.GetSwitch<IMeasure4PointAngleSwitch>(),
                commandSupplier.GetSwitch<IMeasureCircle2PSwitch>(),
                commandSupplier.GetSwitch<IMeasureCircle3PSwitch>(),
                commandSupplier.GetSwitch<IMeasureEdgeFittedCircle3pSwitch>(),
                commandSupplier.GetSwitch<IMeasureMultiPointCircleSwitch>(),
                commandSupplier.GetSwitch<IMeasureRotatedEllipseSwitch>(),
                commandSupplier.GetSwitch<IMeasureRectangleSwitch>(),
                commandSupplier.GetSwitch<IMeasureArbitraryRectangleSwitch>(),
                commandSupplier.GetSwitch<IMeasurePolygonSwitch>(),
                commandSupplier.GetSwitch<IMeasureInterpolatedPolygonSwitch>(),
                commandSupplier.GetSwitch<IMeasureFreePolygonSwitch>(),
                commandSupplier.GetSwitch<IMeasureMagicWandSwitch>(),
                commandSupplier.GetSwitch<IMeasureArbitraryLineSwitch>(),
                commandSupplier.GetSwitch<IMeasureHorizontalLineSwitch>(),
                commandSupplier.GetSwitch<IMeasureVerticalLineSwitch>(),
                commandSupplier.GetSwitch<IMeasurePolylineSwitch>(),
                commandSupplier.GetSwitch<IMeasureFreePolylineSwitch>(),
                commandSupplier.GetSwitch<IMeasurePerpLineSwitch>(),
                commandSupplier.GetSwitch<IMeasure2Circle3PSwitch>(),
                commandSupplier.GetSwitch<IMeasureSinglePointSwitch>(),
                commandSupplier.GetSwitch<IMeasureMidPointSwitch>(),
                commandSupplier.GetSwitch<IMeasurePointGroupSwitch>(),
                commandSupplier.GetSwitch<IMeasureAsymmetricDistancesSwitch>(),
                commandSupplier.GetSwitch<IMeasureThroatThicknessSwitch>(),
                commandSupplier.GetSwitch<IMeasureAngleRulerSwitch>(),
                commandSupplier.GetSwitch<IMeasureLinearRulerSwitch>(),
                commandSupplier.GetSwitch<IMeasureMultiPerpendicularDistancesSwitch>()
            };

            var otherSwitches = new List<ISwitch>
            {
                commandSupplier.GetSwitch<IMeasureHideAuxiliaryToolsSwitch>()
            };

            _allAvailableFavSwitches = switches2d;
            // Concat is lazy; the combined sequence is enumerated again wherever it is used.
            _allAvailableSwitches = switches2d.Concat(otherSwitches);

            foreach (var s in _allAvailableSwitches)
            {
                // The entry is added before subscribing, so a state published during Subscribe
                // updates an existing key; two switches of the same runtime type make Add throw.
                _availability.Add(new KeyValuePair<Type, bool>(s.GetType(), false));
                _disposables.Add(s.States.Subscribe(e =>
                {
                    // Only the latest state counts; until a switch publishes, it is reported
                    // unavailable.
                    _availability[s.GetType()] = e.IsAvailable;
                }));
            }
        }

        public void Dispose()
        {
            // Clear disposes every state subscription, so availability stays fixed from then on.
            _disposables.Clear();
        }

        /// <summary>
        /// Evaluated lazily, so each enumeration reflects availability at that moment, in the fixed
        /// order of the 2D list.
        /// </summary>
        public IEnumerable<ISwitch> AvailableFavoritesSwitches => _allAvailableFavSwitches.Where(p => _availability[p.GetType()]);

        public bool IsSwitchAvailable(Type switchType) => _availability[switchType];
    }
}
