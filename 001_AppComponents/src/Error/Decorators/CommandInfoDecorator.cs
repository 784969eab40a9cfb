/*
 * Wraps an ICommandInfo so that only HandleAsync's task passes through the shared ErrorRouter. The
 * display properties, validity, shortcut, command type, state stream and command creation are all
 * read from the backend on each access and never stored.
 */
using System;
using System.Threading.Tasks;
using AppComponents.Commands;
using Xv.Commands;

namespace AppComponents.Error.Decorators {
	internal class CommandInfoDecorator<T>: ICommandInfo<T> {
		private readonly ICommandInfo<T> _backend;
		private readonly ErrorRouter _errorRouter;

		public CommandInfoDecorator(ICommandInfo<T> backend, ErrorRouter errorRouter) {
			_backend = backend ?? throw new ArgumentNullException(nameof(backend));
			_errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
		}

		#region ICommandInfo Members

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
		#endregion

		#region ICommandInfo<T> Members

		public Type CommandType {
			get {
				return _backend.CommandType;
			}
		}

		/// <summary>
		/// The state stream is the backend's own observable, so subscriptions go straight to it.
		/// </summary>
		public IObservable<CommandState> States {
			get {
				return _backend.States;
			}
		}

		public T CreateCommand() {
			return _backend.CreateCommand();
		}

		/// <summary>
		/// The command is forwarded as given, null included. The task the backend produces is
		/// handed to PushTask, and PushTask's result is what the caller awaits.
		/// </summary>
		public Task HandleAsync(T command) {
			return _errorRouter.PushTask(_backend.HandleAsync(command));
		}
		#endregion
	}
}
