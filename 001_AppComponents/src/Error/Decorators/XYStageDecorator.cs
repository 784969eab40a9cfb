/*
 * Wraps an IXYStage so that its directional move, positioning and stop operations each hand their
 * task to the shared ErrorRouter. The state stream and unit identity properties are forwarded from
 * the backend. The class is sealed.
 */
using System;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Error.Decorators {
	internal sealed class XYStageDecorator: IXYStage {
		private readonly IXYStage _backend;
		private readonly ErrorRouter _errorRouter;

		public XYStageDecorator(IXYStage backend, ErrorRouter errorRouter) {
			_backend = backend ?? throw new ArgumentNullException(nameof(backend));
			_errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
		}

		#region IXYStage Members

		public IObservable<IXYStageState> States {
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

		#region Movements
		/// <summary>
		/// A null speed is forwarded as null, and the decorator does not pick a default.
		/// </summary>
		public Task MoveDirectionAsync(XYPosition direction, double? speed) {
			return _errorRouter.PushTask(_backend.MoveDirectionAsync(direction, speed));
		}

		/// <summary>
		/// The position, speed and clip flag reach the backend unchanged. Any clipping to travel
		/// limits is up to the backend.
		/// </summary>
		public Task SetPositionAsync(XYPosition position, double? speed, bool clip) {
			return _errorRouter.PushTask(_backend.SetPositionAsync(position, speed, clip));
		}

		/// <summary>
		/// Stopping goes through the same routing as the moves. A synchronous throw from the
		/// backend still reaches the caller directly.
		/// </summary>
		public Task StopMovingAsync() {
			return _errorRouter.PushTask(_backend.StopMovingAsync());
		}
		#endregion
		#endregion
	}
}
