/*
 * Replaces the States stream of a wrapped command info with a caller-supplied observable. The
 * backend stream stays reachable as OriginalStates, so the replacement can be built from it.
 */
using System;
using System.Reactive.Linq;
using Xv.Commands;

namespace AppComponents.Commands.Decorators
{
	internal sealed class OverrideCommandInfoStatesDecorator<T> : CommandInfoDecoratorBase<T>, IOverrideCommandInfoStates
	{
		private IObservable<CommandState> _commandStates;

		public OverrideCommandInfoStatesDecorator(ICommandInfo<T> backend) : base(backend)
		{
			_commandStates = Backend.States;
		}

		public void OverrideCommandInfoStatesWith(IObservable<CommandState> commandStates)
		{
			_commandStates = commandStates;
		}

		public IObservable<CommandState> OriginalStates => Backend.States;

		public override IObservable<CommandState> States => _commandStates;
	}
}
