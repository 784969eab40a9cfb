/*
 * Forwards notifications to an observer held by a weak reference; once that observer has been
 * collected, any notification runs the cleanup action instead, as Dispose does.
 */
using System;

namespace AppComponents.Util
{
	internal sealed class WeakObserver<T> : IDisposable, IObserver<T>
	{
		private readonly WeakReference<IObserver<T>> _observer;
		private readonly Action _cleanup;

		public WeakObserver(IObserver<T> observer, Action cleanup) {
			if (observer == null) {
				throw new ArgumentNullException(nameof(observer));
			}
			// Cleanup may be null, in which case Dispose and notifications to a collected observer
			// do nothing.
			_cleanup = cleanup;
			_observer = new WeakReference<IObserver<T>>(observer);
		}

		public void Dispose() {
			_cleanup?.Invoke();
		}

		public void OnCompleted() {
			if (_observer.TryGetTarget(out var observer)) {
				observer.OnCompleted();
			}
			else {
				_cleanup?.Invoke();
			}
		}

		public void OnError(Exception error) {
			if (_observer.TryGetTarget(out var observer)) {
				observer.OnError(error);
			}
			else {
				_cleanup?.Invoke();
			}
		}

		public void OnNext(T value) {
			if (_observer.TryGetTarget(out var observer)) {
				observer.OnNext(value);
			}
			else {
				_cleanup?.Invoke();
			}
		}
	}
}
