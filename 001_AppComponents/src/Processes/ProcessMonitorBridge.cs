/*
 * Exposes a Galsafen process monitor as an observable of IProcess, wrapping each announced
 * signaler in a new ProcessBridge; each subscriber gets its own Select pipeline and so its own
 * bridge objects.
 */
using System;
using System.Reactive.Linq;

namespace AppComponents.Processes
{
	public sealed class ProcessMonitorBridge : IObservable<IProcess>
	{
		private readonly IObservable<IProcess> _processSource;

		public ProcessMonitorBridge(Galsafen.Concurrency.IProcessMonitor processMonitorSource) {
			if (processMonitorSource is null) {
				throw new ArgumentNullException(nameof(processMonitorSource));
			}

			_processSource = processMonitorSource.Processes.Select(ps => new ProcessBridge(ps));
		}

		public IDisposable Subscribe(IObserver<IProcess> observer) {
			return _processSource.Subscribe(observer);
		}
	}
}
