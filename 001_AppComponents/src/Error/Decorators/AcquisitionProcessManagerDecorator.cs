/*
 * Wraps an IAcquisitionProcessManager and passes every member straight on to the wrapped instance.
 * The parameter-controller getters return the backend's controllers as they are. StartProcess is
 * forwarded unchanged, and each Subscribe overload gives the observer to the backend and returns
 * the backend's subscription.
 */
using System;
using Galsafen.Acquisition;

namespace AppComponents.Error.Decorators {
	internal class AcquisitionProcessManagerDecorator: IAcquisitionProcessManager {
		private readonly IAcquisitionProcessManager _backend;
		private readonly ErrorRouter _errorRouter;

		/// <summary>
		/// A null argument throws ArgumentNullException, so no instance can exist with a null
		/// backend or router.
		/// </summary>
		public AcquisitionProcessManagerDecorator(IAcquisitionProcessManager backend, ErrorRouter errorRouter) {
			_backend = backend ?? throw new ArgumentNullException(nameof(backend));
			_errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
		}

		#region IAcquisitionProcessManager Members

		/// <summary>
		/// Each getter asks the backend again on every call and hands back whatever controller it
		/// returns, without wrapping it in a decorator.
		/// </summary>
		public IComplexAcquisitionParameterController GetComplexAcquisitionParameterController() {
			return _backend.GetComplexAcquisitionParameterController();
		}

		public IHalationRemovalParameterController GetHalationRemovalParameterController() {
			return _backend.GetHalationRemovalParameterController();
		}

		public IOneTouchEFIParameterController GetOneTouchEFIParameterController() {
			return _backend.GetOneTouchEFIParameterController();
		}

		public IInstantMiaParameterController GetInstantMIAParameterController() {
			return _backend.GetInstantMIAParameterController();
		}

		public IManualMiaParameterController GetManualMIAParameterController() {
			return _backend.GetManualMIAParameterController();
		}

		public void StartProcess(Process process) {
			_backend.StartProcess(process);
		}

		#region IObservable Members

		/// <summary>
		/// The decorator keeps no reference to the observer, so disposing the returned handle is
		/// handled entirely by the backend.
		/// </summary>
		public IDisposable Subscribe(IObserver<ProcessStateChanged> observer) {
			return _backend.Subscribe(observer);
		}

		public IDisposable Subscribe(IObserver<IProcessInfo> observer) {
			return _backend.Subscribe(observer);
		}

		public IDisposable Subscribe(IObserver<IPrepareStartProcessInfo> observer) {
			return _backend.Subscribe(observer);
		}
		#endregion
		#endregion
	}
}
