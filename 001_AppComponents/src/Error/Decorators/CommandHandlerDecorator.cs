/*
 * Wraps an ICommandHandler of any command type so that the task from HandleAsync goes through the
 * shared ErrorRouter. Creating commands and the Executions stream are forwarded unchanged.
 */
using System;
using System.Threading.Tasks;
using AppComponents.Commands;

namespace AppComponents.Error.Decorators {
	internal class CommandHandlerDecorator<T>: ICommandHandler<T> {
		private readonly ICommandHandler<T> _backend;
		private readonly ErrorRouter _errorRouter;

		public CommandHandlerDecorator(ICommandHandler<T> backend, ErrorRouter errorRouter) {
			_backend = backend ?? throw new ArgumentNullException(nameof(backend));
			_errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
		}

		#region ICommandHandler<T> Members

		public T CreateCommand() {
			return _backend.CreateCommand();
		}

		public IObservable<Task> Executions {
			get {
				return _backend.Executions;
			}
		}

		/// <summary>
		/// The backend's HandleAsync runs first, and the resulting task is then passed to PushTask.
		/// An exception the backend throws synchronously reaches the caller without passing the
		/// router.
		/// </summary>
		public Task HandleAsync(T command) {
			return _errorRouter.PushTask(_backend.HandleAsync(command));
		}
		#endregion
	}
}
