/*
 * Adapts the focus map settings of an IStgNavigator to ISelectFocusMap. The state stream is taken
 * once in the constructor. Activation and density requests are forwarded to the settings object
 * each time they are called.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Galsafen.Acquisition;

namespace AppComponents.Models.Acquisition
{
    /// <summary>Provides a <see cref="ISelectFocusMap"/>.</summary>
    internal class SelectFocusMap : ISelectFocusMap
    {
        private readonly IStgNavigator _model;

        /// <summary>Initializes a new instance of the <see cref="SelectFocusMap"/> class.</summary>
        public SelectFocusMap(IStgNavigator model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));

            // Captured once, so it keeps the settings' State stream as it was at construction.
            States = model.FocusMapSettings.State;
        }

        /// <inheritdoc />
        public IObservable<IFocusMapDensityState> States { get; }

        /// <inheritdoc />
        public Task SetActiveAsync(bool isActive)
        {
            // Reads FocusMapSettings again on each call and returns its task without awaiting it.
            return _model.FocusMapSettings.ActivateAsync(isActive);
        }

        /// <inheritdoc />
        public Task SetDensityAsync(FocusMapDensity density)
        {
            return _model.FocusMapSettings.SetDensityAsync(density);
        }
    }
}
