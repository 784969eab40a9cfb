/*
 * Replaces a command info's state stream while still exposing the original stream to the
 * replacement.
 */
using System;
using Xv.Commands;

namespace AppComponents.Commands.Decorators
{
	public interface IOverrideCommandInfoStates
	{
		void OverrideCommandInfoStatesWith(IObservable<CommandState> commandInfoState);
		IObservable<CommandState> OriginalStates { get; }
	}
}
