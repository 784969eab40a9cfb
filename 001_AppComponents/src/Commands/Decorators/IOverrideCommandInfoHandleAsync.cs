/*
 * Lets a decorator replace a command info's async handler while the original stays reachable for
 * wrapping.
 */
using System;
using System.Threading.Tasks;

namespace AppComponents.Commands.Decorators
{
	public interface IOverrideCommandInfoHandleAsync<T>
		where T : class
	{
		void OverrideHandleAsync(Func<T, Task> handleAsyncFunc);
		Func<T, Task> OriginalHandleAsync { get; }
	}
}
