/*
 * Passes each command the backend creates through a replaceable function, which is the identity by
 * default. Callers receive whatever that function returns.
 */
using System;

namespace AppComponents.Commands.Decorators
{
	internal sealed class OverrideCreateCommandDecorator<T> : CommandInfoDecoratorBase<T>, IOverrideCreateCommand<T>
	{
		private Func<T, T> _commandDecorator = a => a;

		public OverrideCreateCommandDecorator(ICommandInfo<T> backend) : base(backend)
		{
		}

		public override T CreateCommand()
		{
			return _commandDecorator.Invoke(Backend.CreateCommand());
		}

		public void OverrideCreateCommandWith(Func<T, T> commandProvider)
		{
			_commandDecorator = commandProvider;
		}
	}
}
