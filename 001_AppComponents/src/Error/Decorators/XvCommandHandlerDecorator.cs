/*
 * Wraps an IXvCommandHandler, which is also an observable of CommandState. Only HandleAsync's task
 * goes through the shared ErrorRouter, and every other member is forwarded. CameraDecorator hands
 * out instances of this class through the DecoratorMapper.
 */
using System;
using System.Threading.Tasks;
using Xv.Commands;

namespace AppComponents.Error.Decorators {
	internal class XvCommandHandlerDecorator: IXvCommandHandler {
		private readonly IXvCommandHandler _backend;
		private readonly ErrorRouter _errorRouter;

		public XvCommandHandlerDecorator(IXvCommandHandler backend, ErrorRouter errorRouter) {
			_backend = backend ?? throw new ArgumentNullException(nameof(backend));
			_errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
		}

		#region IXvCommandHandler Members

		public IObservable<Task> Executions {
			get {
				return _backend.Executions;
			}
		}

		public string Label {
			get {
				return _backend.Label;
			}
		}

		public string Description {
			get {
				return _backend.Description;
			}
		}

		public bool IsValid {
			get {
				return _backend.IsValid;
			}
		}

		public IShortcutKey ShortcutKey {
			get {
				return _backend.ShortcutKey;
			}
		}

		/// <summary>
		/// The backend creates the command, and it is returned unwrapped.
		/// </summary>
		public IXvCommand CreateCommand() {
			return _backend.CreateCommand();
		}

		/// <summary>
		/// The backend's task is created before PushTask is called, so synchronous throws bypass
		/// the router.
		/// </summary>
		public Task HandleAsync(IXvCommand command) {
			return _errorRouter.PushTask(_backend.HandleAsync(command));
		}
		#endregion

		#region IObservable<CommandState> Members

		/// <summary>
		/// The observer is subscribed directly to the backend, so CommandState updates reach it
		/// without passing through this decorator.
		/// </summary>
		public IDisposable Subscribe(IObserver<CommandState> observer) {
			return _backend.Subscribe(observer);
		}
		#endregion
	}
}
