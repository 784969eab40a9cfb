/*
 * Replaces a flip-flop's switch state stream while keeping the original available.
 */
using Xv.Commands;
using System;

namespace AppComponents.FlipFlops.Decorators
{
	public interface IOverrideFlipFlopStates
	{
		void OverrideSwitchStatesWith(IObservable<SwitchState> switchStates);
		IObservable<SwitchState> OriginalStates { get; }
	}
}
