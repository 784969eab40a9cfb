/*
 * Adapts a Galsafen progress signaler to IProcess: each ProgressState it emits is mapped to a
 * ProcessInfo, while Cancel, Pause and Resume forward to the signaler and record a request that is
 * attached to later infos until a matching state clears it.
 */
using System;
using System.Reactive.Linq;
using Galsafen.Progress;

namespace AppComponents.Processes
{
	internal sealed class ProcessBridge : IProcess
	{
		private readonly IProgressSignaler _progressSignaler;
		private Request? _request;

		internal ProcessBridge(IProgressSignaler progressSignaler) {
			_progressSignaler = progressSignaler ?? throw new ArgumentNullException(nameof(progressSignaler));

			// The lambda updates Name and the request as a side effect, so both change only while
			// someone is subscribed, and it runs once per subscriber for each state.
			ProcessInfos = _progressSignaler.ProgressState.Select(s => {
				Name = s.Name;
				AdjustRequestWhenProcessStateHasChanged(s.State);
				return Convert(s);
			});
		}

		public bool IsCancelable {
			get {
				return _progressSignaler.CanCancel;
			}
		}

		public bool IsPauseable {
			get {
				return _progressSignaler.CanPause;
			}
		}

		public string Name {
			get;
			private set;
		}

		public IObservable<ProcessInfo> ProcessInfos {
			get;
		}

		public void Cancel() {
			_request = Request.cancel;
			_progressSignaler.Cancel();
		}

		public void Pause() {
			_request = Request.pause;
			_progressSignaler.Pause();
		}

		public void Resume() {
			_request = Request.resume;
			_progressSignaler.Resume();
		}

		/// <summary>
		/// Clears the request on a final state or when the state confirms it, e.g. Paused after
		/// Pause(); a Canceling state marks a cancel request even without a local Cancel call.
		/// </summary>
		private void AdjustRequestWhenProcessStateHasChanged(EState state) {
			if (state == EState.Completed
				|| state == EState.Canceled
				|| state == EState.Failed
				|| (state == EState.Resumed && _request == Request.resume)
				|| (state == EState.Paused && _request == Request.pause)
				|| (state == EState.Canceled && _request == Request.cancel)) {
				_request = null;
			}
			if (state == EState.Canceling) {
				_request = Request.cancel;
			}
		}

		private ProcessInfo Convert(Galsafen.Progress.ProgressState state) {
			var action = state.Activity;
			var executionTime = TimeSpan.FromSeconds(state.ElapsedSeconds);
			// An indeterminate state yields null progress; every state not mapped to canceled,
			// completed or paused becomes running.
			var progress = state.State == EState.Indeterminate ? (double?)null : state.Value;
			return new ProcessInfo(action, executionTime, progress, _request, state.State == EState.Canceled ? State.canceled : state.State == EState.Completed ? State.completed : state.State == EState.Paused ? State.paused : State.running, state.AdditionalInfo1, state.AdditionalInfo2, state.AdditionalInfo3, state.AdditionalInfo4, state.RemainingSeconds);
		}
	}
}
