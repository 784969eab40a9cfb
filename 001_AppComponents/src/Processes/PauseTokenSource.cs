using System.Threading.Tasks;

namespace AppComponents.Processes
{
	/// <summary>
	/// <see cref="PauseTokenSource"/> is the controlling interface for a <see cref="PauseToken"/>.
	/// </summary>
	public class PauseTokenSource
	{
		internal static readonly Task s_completedTask = Task.FromResult(true);
		private TaskCompletionSource<bool> _pause;

		public bool IsPaused {
			get {
				return _pause != null;
			}
		}

		/// <summary>
		/// Gets a pause token associated with the token source's internal state.
		/// </summary>
		public PauseToken Token {
			get {
				return new PauseToken(this);
			}
		}

		/// <summary>
		/// Initiates the process of "pausing" for the group of operations associated with this instance.
		/// </summary>
		public void Pause() {
			System.Threading.Interlocked.CompareExchange(ref _pause, new TaskCompletionSource<bool>(), null);
		}

		/// <summary>
		/// Initiates the process of "resuming" for the group of operations associated with this instance.
		/// </summary>
		public void Resume() {
			while (true) {
				var localPause = _pause;
				if (localPause == null) {
					return;
				}
				if (System.Threading.Interlocked.CompareExchange(ref _pause, null, localPause) == localPause) {
					localPause.SetResult(true);
					break;
				}
			}
		}

		/// <summary>
		/// Checks to see if currently paused and then waits asynchronously, otherwise return a completed task.
		/// </summary>
		/// <returns>The <see cref="Task"/> that represents the asynchronous wait.</returns>
		internal Task WaitWhilePausedAsync() {
			var localPause = _pause;
			return localPause == null ? s_completedTask : localPause.Task;
		}
	}
}
