/*
 * Wraps an ITiltAxis and passes its state stream and unit identity properties straight through
 * from the backend. None of these members returns a task, and each value is read from the backend
 * on every access.
 */
using System;
using Xv.Device;

namespace AppComponents.Error.Decorators {
	internal class TiltAxisDecorator: ITiltAxis {
		private readonly ITiltAxis _backend;
		private readonly ErrorRouter _errorRouter;

		public TiltAxisDecorator(ITiltAxis backend, ErrorRouter errorRouter) {
			_backend = backend ?? throw new ArgumentNullException(nameof(backend));
			_errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
		}

		#region ITiltAxis Members

		/// <summary>
		/// Subscribers receive the backend's own state objects, with nothing wrapped or filtered.
		/// </summary>
		public IObservable<ITiltAxisState> States {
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
		#endregion
	}
}
