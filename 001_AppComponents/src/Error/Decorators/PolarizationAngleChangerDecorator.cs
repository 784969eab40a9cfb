/*
 * Wraps an IPolarizationAngleChanger so that both of its movement operations hand their tasks to
 * the shared ErrorRouter. The state stream and unit identity properties are forwarded from the
 * backend. The class is sealed, so its behavior cannot be changed by subclassing.
 */
using System;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Error.Decorators {
	internal sealed class PolarizationAngleChangerDecorator: IPolarizationAngleChanger {
		private readonly IPolarizationAngleChanger _backend;
		private readonly ErrorRouter _errorRouter;
		
		public PolarizationAngleChangerDecorator(IPolarizationAngleChanger backend, ErrorRouter errorRouter) {
			_backend = backend ?? throw new ArgumentNullException(nameof(backend));
			_errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
		}
		
		#region IPolarizationAngleChanger Members
		
		public IObservable<IPolarizationAngleChangerState> States {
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
		/// The in/out flag is forwarded as is. The task returned by the backend is passed to
		/// PushTask, and PushTask's result is what the caller awaits.
		/// </summary>
		public Task SetInOutPositionAsync(bool in_position) {
			return _errorRouter.PushTask(_backend.SetInOutPositionAsync(in_position));
		}

		/// <summary>
		/// The angle goes on without a range check. A synchronous throw from the backend's
		/// SetPositionAsync reaches the caller before PushTask is called.
		/// </summary>
		public Task SetPositionAsync(int angle) {
			return _errorRouter.PushTask(_backend.SetPositionAsync(angle));
		}
		
		#endregion
	}
}
