/*
 * Wraps an IFlipFlop and also declares ISwitchLogic, which lets the decorator be used wherever
 * either interface is expected. The on/off labels, icons, descriptions, shortcut, state stream and
 * switch type are forwarded from the backend. Both switching operations hand their backend task to
 * the shared ErrorRouter.
 */
using System;
using System.Threading.Tasks;
using AppComponents.FlipFlops;
using AppComponents.Switches;
using Xv.Commands;

namespace AppComponents.Error.Decorators {
	internal class FlipFlopDecorator<T>: IFlipFlop<T>, ISwitchLogic {
		private readonly IFlipFlop<T> _backend;
		private readonly ErrorRouter _errorRouter;

		public FlipFlopDecorator(IFlipFlop<T> backend, ErrorRouter errorRouter) {
			_backend = backend ?? throw new ArgumentNullException(nameof(backend));
			_errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
		}

		#region IFlipFlop<T> Members

		public IObservable<Task> Executions {
			get {
				return _backend.Executions;
			}
		}

		/// <summary>
		/// IsValid is virtual, so a subclass can replace the backend's answer while keeping every
		/// other member forwarded.
		/// </summary>
		public virtual bool IsValid {
			get {
				return _backend.IsValid;
			}
		}

		public string OffDescription {
			get {
				return _backend.OffDescription;
			}
		}

		public string OffIconName {
			get {
				return _backend.OffIconName;
			}
		}

		public string OffLabel {
			get {
				return _backend.OffLabel;
			}
		}

		public string OnDescription {
			get {
				return _backend.OnDescription;
			}
		}

		public string OnIconName {
			get {
				return _backend.OnIconName;
			}
		}

		public string OnLabel {
			get {
				return _backend.OnLabel;
			}
		}

		public IShortcutKey ShortcutKey {
			get {
				return _backend.ShortcutKey;
			}
		}

		public IObservable<SwitchState> States {
			get {
				return _backend.States;
			}
		}

		public Type SwitchType {
			get {
				return _backend.SwitchType;
			}
		}

		/// <summary>
		/// The backend starts switching before PushTask is called. If the backend throws
		/// synchronously, the exception reaches the caller directly.
		/// </summary>
		public Task SwitchAsync(bool toOn) {
			return _errorRouter.PushTask(_backend.SwitchAsync(toOn));
		}

		/// <summary>
		/// This is routed the same way as SwitchAsync, so both the one-shot and the continuous
		/// switch reach the caller through PushTask's return value.
		/// </summary>
		public Task SwitchOnContinuousAsync() {
			return _errorRouter.PushTask(_backend.SwitchOnContinuousAsync());
		}
		#endregion
	}
}
