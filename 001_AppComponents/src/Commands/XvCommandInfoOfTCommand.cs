/*
 * Typed command info that reports TCommand as its command type and forwards creation, handling and
 * the Executions stream to the shared handler.
 */
using System;
using System.Threading.Tasks;
using Xv.Commands;

namespace AppComponents.Commands
{
	internal sealed class XvCommandInfo<TCommand> : XvCommandInfo, ICommandInfo<TCommand>
		where TCommand : IXvCommand
	{
		public XvCommandInfo(IXvCommandHandler handler)
			: base(handler)
		{
		}

		public override Type CommandType => typeof(TCommand);

		public TCommand CreateCommand()
		{
			// The cast throws if the handler creates a command that does not implement TCommand.
			return (TCommand) Handler.CreateCommand();
		}

		public IObservable<Task> Executions => Handler.Executions;

		public Task HandleAsync(TCommand command)
		{
			return Handler.HandleAsync(command);
		}
	}
}
