/*
 * Process control with capability flags, an info stream, and cancel, pause and resume; a monitor
 * streams processes, and two enums name requests and states.
 */
using System;

namespace AppComponents.Processes
{
	public interface IProcess
	{
		bool IsCancelable { get; }
		bool IsPauseable { get; }
		string Name { get; }
		IObservable<ProcessInfo> ProcessInfos { get; }
		void Cancel();
		void Pause();
		void Resume();
	}

	public interface IProcessMonitor
	{
		IObservable<IProcess> Processes { get; }
	}

	public enum Request
	{
		cancel,
		pause,
		resume
	}

	public enum State
	{
		running,
		paused,
		canceled,
		completed
	}
}
