using System;

namespace AppComponents.Processes
{
	public readonly struct ProgressState
	{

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
