/*
 * Keeps the user's favorite 2D measurement tools in status storage as one comma-separated string
 * under section "Measurement", key "Favorites". Reading splits that string and matches each name
 * against the SwitchType text of the switches offered by the available measurements, skipping
 * names that match nothing. Writing joins the given switches into that string, stores it and
 * pushes the same string to observers, so the class is itself an observable of saved favorites. A
 * fixed list of seven default switches is built once in the constructor.
 */
using AppComponents.Commands;
using AppComponents.StatusStorage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using Xv.Commands;

namespace AppComponents.Models.Measurement
{
    public class GeoMeasurementFavoriteTools : IGeoMeasurementFavoriteTools
    {
        private readonly IStatusStorage _statusStorage;
        private readonly Available2dMeasurements _available2DMeasurements;
        /// <summary>
        /// Broadcasts each saved favorites string; it carries only values written after a
        /// subscription starts and is disposed in Dispose.
        /// </summary>
        private readonly Subject<string> _requests = new Subject<string>();

        public GeoMeasurementFavoriteTools(IStatusStorage statusStorage, ICommandSupplier commandSupplier, Available2dMeasurements available2dMeasurements)
        {
            _statusStorage = statusStorage ?? throw new ArgumentNullException(nameof(statusStorage));
            _available2DMeasurements = available2dMeasurements ?? throw new ArgumentNullException(nameof(available2dMeasurements));
            // Built once per instance; the order here is the order of the default favorites.
            DefaultFavoritesAsSwitches = new List<Switches.ISwitch>
            {
                commandSupplier.GetSwitch<IMeasureHorizontalLineSwitch>(),
                commandSupplier.GetSwitch<IMeasureArbitraryLineSwitch>(),
                commandSupplier.GetSwitch<IMeasure3PointAngleSwitch>(),
                commandSupplier.GetSwitch<IMeasureCircle2PSwitch>(),
                commandSupplier.GetSwitch<IMeasureCircle3PSwitch>(),
                commandSupplier.GetSwitch<IMeasureRectangleSwitch>(),
                commandSupplier.GetSwitch<IMeasureArbitraryRectangleSwitch>(),
            };
        }

        public IEnumerable<Switches.ISwitch> AllAvailableSwitches => _available2DMeasurements.AvailableFavoritesSwitches;

        public IEnumerable<Switches.ISwitch> DefaultFavoritesAsSwitches { get; }

        public void Dispose()
        {
            _requests.Dispose();
        }

        public IEnumerable<Switches.ISwitch> ReadCurrentFavoritesAsSwitches()
        {
            var allAvailableSwitches = AllAvailableSwitches;
            var favoriteSwitches = new List<Switches.ISwitch>();

            // When nothing is stored yet, an empty list is returned, not the defaults.
            if (_statusStorage.TryGetValue("Measurement", "Favorites", out string values))
            {
                // Saving ends every name with a comma, so the stored text ends with one; splitting
                // "A,B," gives "A", "B" and an empty last piece, which is looked up like any other
                // name.
                values.Split(',').ToList().ForEach(favName =>
                {
                    // string.Equals is ordinal and case-sensitive, and only the first matching
                    // switch is taken; a name repeated in storage adds that switch twice.
                    var favoriteSwitch = allAvailableSwitches.Where(@switch => @switch.SwitchType.ToString().Equals(favName)).FirstOrDefault();
                    if (favoriteSwitch != null)
                    {
                        favoriteSwitches.Add(favoriteSwitch);
                    }
                });
            }

            return favoriteSwitches;
        }

        public void SetCurrentFavoritesAsSwitches(IEnumerable<Switches.ISwitch> list)
        {
            // Two switches whose types print as A and B produce "A,B,".
            string value = "";
            foreach (var @switch in list)
            {
                value += @switch.SwitchType.ToString() + ",";
            }
            _statusStorage.Set("Measurement", "Favorites", value);
            // Storage is updated before observers are told, so a subscriber that reads storage in
            // response already sees the new value.
            _requests.OnNext(value);
        }

        public IDisposable Subscribe(IObserver<string> observer)
        {
            if (observer is null)
            {
                throw new ArgumentNullException(nameof(observer));
            }
            // Nothing is replayed: an observer only gets strings saved after it subscribes.
            return _requests.Subscribe(observer);
        }
    }
}
