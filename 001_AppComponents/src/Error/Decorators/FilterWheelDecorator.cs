/*
 * Wraps an IFilterwheel so that its position-change task goes through the shared ErrorRouter. The
 * state stream and unit identity properties come straight from the backend.
 */
using System;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Error.Decorators {
	internal class FilterWheelDecorator: IFilterwheel {
		private readonly IFilterwheel _backend;
		private readonly ErrorRouter _errorRouter;

		public FilterWheelDecorator(IFilterwheel backend, ErrorRouter errorRouter) {
			_backend = backend ?? throw new ArgumentNullException(nameof(backend));
			_errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
		}

		#region IFilterwheel Members

		public IObservable<IFilterwheelState> States {
			get {
				return _backend.States;
			}
		}

		public string UnitName {
			get {
				return _backend.UnitName;
			}
		}

		public Dev.MainId UnitMainId {
			get {
				return _backend.UnitMainId;
			}
		}

		public int UnitSubId {
			get {
				return _backend.UnitSubId;
			}
		}

		public DriveType DriveType {
			get {
				return _backend.DriveType;
			}
		}

		/// <summary>
		/// The position is forwarded without a range check. Any synchronous throw from the backend
		/// escapes before PushTask is reached.
		/// </summary>
		public Task SetPositionAsync(int position) {
			return _errorRouter.PushTask(_backend.SetPositionAsync(position));
		}
		#endregion
	}
}
