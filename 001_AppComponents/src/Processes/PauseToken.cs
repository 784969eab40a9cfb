using System.Threading.Tasks;

namespace AppComponents.Processes
{
	/// <summary>
	/// <see cref="PauseToken"/> is a lightweight value type that gauges the signalling state of an underlying <see cref="PauseTokenSource"/>.
	/// </summary>
	/// <remarks>
	/// Use <see cref="PauseToken"/> instances to allow long-running code to monitor the signalling state.
	/// </remarks>
	public struct PauseToken
	{
		private readonly PauseTokenSource _source;

		/// <summary>
		/// Initializes an instance of the <see cref="PauseToken"/> struct.
		/// </summary>
		/// <param name="source">The token source to monitor for state changes.</param>
		internal PauseToken(PauseTokenSource source) {
			_source = source;
		}

		/// <summary>
		/// Returns true if the underlying token source has signalled for pausing.
		/// </summary>
		public bool IsPaused {
			get {
				return _source != null && _source.IsPaused;
			}
		}

		/// <summary>
		/// Check to see if a pause is being requested, and if so wait asynchronously.
		/// </summary>
		/// <returns>A task that completes once the pause has ended.</returns>
		public Task WaitWhilePausedAsync() {
			return IsPaused ? _source.WaitWhilePausedAsync() : PauseTokenSource.s_completedTask;
		}
	}
}
