/*
 * Wraps an ICameraManager so that the camera exposed through its state stream is itself a
 * decorated camera. Each state the backend emits is rebuilt as a private CameraManagerState whose
 * ActiveCamera comes from the DecoratorMapper. SetCamera's task is handed to the shared
 * ErrorRouter.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Galsafen.Acquisition;

namespace AppComponents.Error.Decorators {
	internal class CameraManagerDecorator: ICameraManager {
		private readonly ICameraManager _backend;
		private readonly DecoratorMapper _mapper;
		private readonly ErrorRouter _errorRouter;

		public CameraManagerDecorator(ICameraManager backend, DecoratorMapper mapper, ErrorRouter errorRouter) {
			_backend = backend ?? throw new ArgumentNullException(nameof(backend));
			_mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
			_errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
		}

		#region ICameraManager Members

		#region Properties

		/// <summary>
		/// Select projects each emitted state as it is observed. A null ActiveCamera stays null
		/// because the mapper is only asked for non-null cameras. CameraInfos and CanSwitchCamera
		/// are copied unchanged.
		/// </summary>
		public IObservable<ICameraManagerState> States {
			get {
				return _backend.States.Select(s => new CameraManagerState(s.CameraInfos,
																		  s.ActiveCamera == null ? null : _mapper.GetDecorator<ICamera, CameraDecorator>(s.ActiveCamera),
																		  s.CanSwitchCamera));
			}
		}
		#endregion

		/// <summary>
		/// The backend call starts before PushTask runs, so a synchronous throw from the backend
		/// skips the router.
		/// </summary>
		public Task SetCamera(int cameraId) {
			return _errorRouter.PushTask(_backend.SetCamera(cameraId));
		}

		#region Inner Classes

		/// <summary>
		/// Immutable snapshot that holds the three values taken from one backend state; the only
		/// difference from that state is the decorated camera.
		/// </summary>
		private class CameraManagerState: ICameraManagerState {
			public CameraManagerState(System.Collections.Generic.IReadOnlyList<ICameraInfo> cameraInfos, ICamera activeCamera, bool canSwitchCamera) {
				CameraInfos = cameraInfos;
				ActiveCamera = activeCamera;
				CanSwitchCamera = canSwitchCamera;
			}

			public System.Collections.Generic.IReadOnlyList<ICameraInfo> CameraInfos {
				get;
			}

			public ICamera ActiveCamera {
				get;
			}

			public bool CanSwitchCamera {
				get;
			}
		}
		#endregion
		#endregion
	}
}
