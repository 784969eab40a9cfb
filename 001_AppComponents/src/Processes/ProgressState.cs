/*
 * Progress report that Process receives through a Progress<ProgressState>; a null Progress stands
 * for unknown progress.
 */
using System;

namespace AppComponents.Processes
{
	public readonly struct ProgressState
	{
		public ProgressState(string action, TimeSpan executionTime, double? progress) {
			Action = action;
			ExecutionTime = executionTime;
			Progress = progress;
		}

		public string Action {
			get;
		}

		public TimeSpan ExecutionTime {
			get;
		}

		public double? Progress {
			get;
		}
	}
}
