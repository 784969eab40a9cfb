/*
 * Wraps an IStgNavigator so that both of its settings objects are returned through the
 * DecoratorMapper instead of being exposed raw. This class holds no ErrorRouter and routes nothing
 * itself.
 */
using System;
using Galsafen.Acquisition;

namespace AppComponents.Error.Decorators {
	internal class StgNavigatorDecorator: IStgNavigator {
		private readonly IStgNavigator _backend;
		private readonly DecoratorMapper _mapper;

		public StgNavigatorDecorator(IStgNavigator backend, DecoratorMapper mapper) {
			_backend = backend ?? throw new ArgumentNullException(nameof(backend));
			_mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
		}

		#region IStgNavigator Members

		/// <summary>
		/// The backend's settings object is read on each access and given to the mapper, which
		/// returns a FocusMapSettingsDecorator for it.
		/// </summary>
		public IFocusMapSettings FocusMapSettings {
			get {
				return _mapper.GetDecorator<IFocusMapSettings, FocusMapSettingsDecorator>(_backend.FocusMapSettings);
			}
		}

		/// <summary>
		/// This works the same way, with a MapScanSettingsDecorator as the requested wrapper type.
		/// </summary>
		public IMapScanningSettings MapScanningSettings {
			get {
				return _mapper.GetDecorator<IMapScanningSettings, MapScanSettingsDecorator>(_backend.MapScanningSettings);
			}
		}
		#endregion
	}
}
