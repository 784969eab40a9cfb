/*
 * Merges several process sources into one stream that emits every process any of them announces.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;

namespace AppComponents.Processes
{
	public sealed class ProcessMonitor : IProcessMonitor
	{
		public ProcessMonitor(IEnumerable<IObservable<IProcess>> processSources) {
			Processes = processSources.Merge();
		}

		public IObservable<IProcess> Processes {
			get;
		}
	}
}
