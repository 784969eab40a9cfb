/*
 * Wraps an ISwitch so that both of its switching operations hand their tasks to the shared
 * ErrorRouter. The label, description, icon, shortcut, validity, state stream, switch type and
 * Executions are forwarded from the backend on every access.
 */
using System;
using System.Threading.Tasks;
using AppComponents.Switches;
using Xv.Commands;

namespace AppComponents.Error.Decorators {
	internal class SwitchDecorator<T>: ISwitch<T> {
		private readonly ISwitch<T> _backend;
		private readonly ErrorRouter _errorRouter;

		public SwitchDecorator(ISwitch<T> backend, ErrorRouter errorRouter) {
			_backend = backend ?? throw new ArgumentNullException(nameof(backend));
			_errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
		}

		#region ISwitch<T> Members

		public string Description {
			get {
				return _backend.Description;
			}
		}

		public IObservable<Task> Executions {
			get {
				return _backend.Executions;
			}
		}

		public string IconName {
			get {
				return _backend.IconName;
			}
		}

		public bool IsValid {
			get {
				return _backend.IsValid;
			}
		}

		public string Label {
			get {
				return _backend.Label;
			}
		}

		public IShortcutKey ShortcutKey {
			get {
				return _backend.ShortcutKey;
			}
		}

		/// <summary>
		/// The state stream is returned unmapped, so state changes caused by routed calls reach
		/// subscribers straight from the backend.
		/// </summary>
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
		/// The backend's SwitchAsync runs during argument evaluation. Its task is then passed to
		/// PushTask, and an exception thrown before a task exists escapes the router.
		/// </summary>
		public Task SwitchAsync(bool toOn) {
			return _errorRouter.PushTask(_backend.SwitchAsync(toOn));
		}

		/// <summary>
		/// This is routed exactly like SwitchAsync, so a caller awaiting either method receives
		/// PushTask's result.
		/// </summary>
		public Task SwitchOnContinuousAsync() {
			return _errorRouter.PushTask(_backend.SwitchOnContinuousAsync());
		}
		#endregion
	}
}
