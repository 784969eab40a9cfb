/*
 * Immutable snapshot of a process: current action, elapsed time, progress, request, state, four
 * free-text fields and remaining seconds.
 */
using System;

namespace AppComponents.Processes
{
	public readonly struct ProcessInfo
	{
		public string Action { get;  }

		public string AdditionalInfo1 { get; }

		public string AdditionalInfo2 { get; }

		public string AdditionalInfo3 { get; }

		public string AdditionalInfo4 { get; }

		public TimeSpan ExecutionTime { get; }

		/// <summary>
		/// Null means the progress is unknown.
		/// </summary>
		public double? Progress { get; }

		public double? RemainingSeconds { get; }

		/// <summary>
		/// Null when no cancel, pause or resume request is attached.
		/// </summary>
		public Request? Request { get; }

		public State State { get; }

		public ProcessInfo(string action, TimeSpan executionTime, double? progress, Request? request, State state, string additionalInfo1, string additionalInfo2, string additionalInfo3, string additionalInfo4, double? remainingSeconds) {
			Action = action;
			ExecutionTime = executionTime;
			Progress = progress;
			Request = request;
			State = state;
			AdditionalInfo1 = additionalInfo1;
			AdditionalInfo2 = additionalInfo2;
			AdditionalInfo3 = additionalInfo3;
			AdditionalInfo4 = additionalInfo4;
			RemainingSeconds = remainingSeconds;
		}

		/// <summary>
		/// The With methods return a copy with one field replaced; the struct is never changed in
		/// place, so Process builds each new BehaviorSubject value from the previous one this way.
		/// </summary>
		public ProcessInfo WithRequest(Request? request) {
			return new ProcessInfo(Action, ExecutionTime, Progress, request, State, AdditionalInfo1, AdditionalInfo2, AdditionalInfo3, AdditionalInfo4, RemainingSeconds);
		}

		public ProcessInfo WithState(State state) {
			return new ProcessInfo(Action, ExecutionTime, Progress, Request, state, AdditionalInfo1, AdditionalInfo2, AdditionalInfo3, AdditionalInfo4, RemainingSeconds);
		}
	}
}
