/*
 * Wraps a task as an IProcess whose latest ProcessInfo lives in a BehaviorSubject; the task
 * continuation, progress reports and Cancel, Pause and Resume each publish a modified copy of the
 * current value. The optional token sources decide what is possible: when one is null,
 * IsCancelable or IsPauseable is false and the matching calls return without effect.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;

namespace AppComponents.Processes
{
	internal sealed class Process : IProcess
	{
		private readonly CancellationTokenSource _cts;
		private readonly PauseTokenSource _pts;
		private readonly BehaviorSubject<ProcessInfo> _processInfos;

		internal Process(string name, Task task, CancellationTokenSource cts, PauseTokenSource pts, Progress<ProgressState> progress) {
			if (task == null) {
				throw new ArgumentNullException(nameof(task), $"{nameof(task)} is null.");
			}
			Name = name;
			_cts = cts;
			_pts = pts;

			// If cancellation was requested before construction, the first value already carries a
			// cancel request; otherwise Request starts null.
			_processInfos = new BehaviorSubject<ProcessInfo>(new ProcessInfo().WithRequest((cts != null && cts.IsCancellationRequested) ? Request.cancel : (Request?)null));
			task.ContinueWith(t => {
				// A faulted task ends the stream with its exception and no final state; otherwise
				// canceled or completed is published before completion.
				if (t.IsFaulted) {
					_processInfos.OnError(t.Exception);
				}
				else {
					_processInfos.OnNext(_processInfos.Value.WithState(t.IsCanceled ? State.canceled : State.completed));
					_processInfos.OnCompleted();
				}
			});
			if (progress != null) {
				// Progress reports replace action, execution time and progress but copy every
				// other field from the current value.
				Observable.FromEventPattern<ProgressState>(h => progress.ProgressChanged += h, h => progress.ProgressChanged -= h)
					.Select(p => new ProcessInfo(p.EventArgs.Action, p.EventArgs.ExecutionTime, p.EventArgs.Progress, _processInfos.Value.Request, _processInfos.Value.State, _processInfos.Value.AdditionalInfo1, _processInfos.Value.AdditionalInfo2, _processInfos.Value.AdditionalInfo3, _processInfos.Value.AdditionalInfo4, _processInfos.Value.RemainingSeconds))
					.Subscribe(_processInfos.OnNext);

			}
		}

		public bool IsCancelable {
			get {
				return _cts != null;
			}
		}

		public bool IsPauseable {
			get {
				return _pts != null;
			}
		}

		public string Name {
			get;
		}

		public IObservable<ProcessInfo> ProcessInfos {
			get {
				return _processInfos;
			}
		}

		public void Cancel() {
			if (_cts == null) {
				return;
			}
			_cts.Cancel();
			_processInfos.OnNext(_processInfos.Value.WithRequest(Request.cancel));
		}

		public void Pause() {
			if (_pts == null) {
				return;
			}
			_pts.Pause();
			_processInfos.OnNext(_processInfos.Value.WithRequest(Request.pause));
		}

		public void Resume() {
			if (_pts == null) {
				return;
			}
			_pts.Resume();
			_processInfos.OnNext(_processInfos.Value.WithRequest(Request.resume));
		}
	}
}
