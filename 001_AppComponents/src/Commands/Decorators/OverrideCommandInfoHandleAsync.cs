/*
 * Lets HandleAsync be replaced at run time. The backend's handling stays reachable through
 * OriginalHandleAsync, so a replacement can add work and still call it.
 */
using System;
using System.Threading.Tasks;

namespace AppComponents.Commands.Decorators
{
	internal sealed class OverrideCommandInfoHandleAsync<T> : CommandInfoDecoratorBase<T>, IOverrideCommandInfoHandleAsync<T>
		where T : class
	{
		private Func<T, Task> _handleAsyncFunc;

		public OverrideCommandInfoHandleAsync(ICommandInfo<T> backend): base(backend)
		{
			OriginalHandleAsync = c => Backend.HandleAsync(c);
			// Until overridden, calls go straight to the backend.
			_handleAsyncFunc = OriginalHandleAsync;
		}

		public Func<T, Task> OriginalHandleAsync { get; }

		public void OverrideHandleAsync(Func<T, Task> handleAsyncFunc)
		{
			_handleAsyncFunc = handleAsyncFunc;
		}

		public override Task HandleAsync(T command)
		{
			return _handleAsyncFunc.Invoke(command);
		}
	}
}
