/*
 * Pass-through decorator base for ICommandInfo<T>. Every member is virtual and forwards to
 * Backend, so subclasses override only what they change, and decorators can be stacked, each
 * wrapping the previous one.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Xv.Commands;

namespace AppComponents.Commands.Decorators
{
	internal class CommandInfoDecoratorBase<T> : ICommandInfo<T>
	{
		/// <summary>
		/// A null backend is rejected here, so forwarding needs no null checks.
		/// </summary>
		public CommandInfoDecoratorBase(ICommandInfo<T> commandInfo)
		{
			Backend = commandInfo ?? throw new ArgumentNullException(nameof(commandInfo));
		}

		public ICommandInfo<T> Backend { get; }

		public virtual Type CommandType => Backend.CommandType;

		public virtual string Description => Backend.Description;

		public virtual IObservable<Task> Executions => Backend.Executions;
		public virtual string IconName => Backend.IconName;

		public virtual bool IsValid => Backend.IsValid;

		public virtual string Label => Backend.Label;

		public virtual IShortcutKey ShortcutKey => Backend.ShortcutKey;

		public virtual IObservable<CommandState> States => Backend.States;

		public virtual T CreateCommand()
		{
			return Backend.CreateCommand();
		}

		public virtual Task HandleAsync(T command)
		{
			return Backend.HandleAsync(command);
		}
	}
}
