/*
 * Adapts a synchronous action or a task-returning function to the command logic interface,
 * reporting every execution as a task on Executions. The synchronous form catches the action's
 * exception and turns it into a faulted task, so observers see the failure and HandleAsync
 * rethrows it when awaited. The command always reports itself valid with one fixed state, and its
 * command payload is an empty object.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Xv.Commands;

namespace AppComponents.CameraParameters
{
	sealed class CommandLogic : Commands.ICommandLogic<object>
	{
		private readonly Func<Task> _asyncAction;
		private readonly Subject<Task> _executions = new Subject<Task>();

		public CommandLogic(Action action)
		{
			if (action == null)
			{
				throw new ArgumentNullException(nameof(action));
			}
			_asyncAction = () =>
			{
				try
				{
					action();
				}
				catch (Exception ex)
				{
					var task = Task.FromException(ex);
					_executions.OnNext(task);
					return task;
				}
				// A completed task is pushed after the action succeeds, so observers see success
				// and failure the same way.
				var result = Task.FromResult(true);
				_executions.OnNext(result);
				return result;
			};
		}

		public CommandLogic(Func<Task> asyncAction)
		{
			var inner = asyncAction ?? throw new ArgumentNullException(nameof(asyncAction));
			_asyncAction = () =>
			{
				// Here the task is pushed as soon as it starts, so observers may get it before it
				// finishes.
				var task = inner();
				_executions.OnNext(task);
				return task;
			};
		}

		public Type CommandType => typeof(object);
		public IObservable<Task> Executions => _executions;
		public bool IsValid => true;
		public IObservable<CommandState> States => Observable.Return(new CommandState(true, true));

		public object CreateCommand() => new object();
		public void Dispose() => _executions.Dispose();
		public async Task HandleAsync(object command) => await _asyncAction();
	}
}
