/*
 * Replaces the help command's handling. Instead of forwarding to the backend, it opens context
 * help synchronously and returns an already completed task.
 */
using System;
using System.Threading.Tasks;
using Xv.Commands;
using Galsafen.Help;

namespace AppComponents.Commands.Decorators
{
	internal sealed class ShowHelpCommandInfoDecorator : CommandInfoDecoratorBase<IShowHelp>
	{
		private readonly IHelp _help;

		public ShowHelpCommandInfoDecorator(ICommandInfo<IShowHelp> helpCommand, IHelp help) : base(helpCommand)
		{
			_help = help ?? throw new ArgumentNullException(nameof(help));
		}

		public override Task HandleAsync(IShowHelp command)
		{
			_help.ShowContextHelp(0);
			return Task.CompletedTask;
		}
	}
}
