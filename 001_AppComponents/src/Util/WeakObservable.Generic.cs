/*
 * Shares one subscription to a source observable among observers held only weakly, so subscribing
 * does not keep an observer alive. The first Subscribe opens the source subscription and removing
 * the last observer disposes it; notifications go to a copy of the list taken under the lock, so
 * observers may unsubscribe during delivery.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AppComponents.Util
{
	internal class WeakObservable<T> : IObservable<T>
	{
		private readonly IObservable<T> _observable;
		private readonly IList<WeakObserver<T>> _observers = new List<WeakObserver<T>>();
		private IDisposable _subscription;

		public WeakObservable(IObservable<T> observable) {
			_observable = observable ?? throw new ArgumentNullException(nameof(observable));
		}

		public IDisposable Subscribe(IObserver<T> observer) {
			WeakObserver<T> wo = null;
			// wo is declared first so the cleanup lambda can capture the wrapper it removes.
			wo = new WeakObserver<T>(observer, () => {
				lock (_observers) {
					if (!_observers.Remove(wo)) {
						throw new Exception("tut nich");
					}
					if (!_observers.Any()) {
						_subscription?.Dispose();
						_subscription = null;
					}
				}
			});
			lock (_observers) {
				_observers.Add(wo);
				if (_subscription == null) {
					_subscription = _observable.Subscribe(HandleOnNext, HandleOnError, HandleOnCompleted);
				}
			}
			return wo;
		}

		private IList<WeakObserver<T>> GetCopyOfObservers() {
			lock (_observers) {
				return _observers.ToList();
			}
		}

		private void HandleOnCompleted() {
			foreach (var o in GetCopyOfObservers()) {
				o.OnCompleted();
			}
		}

		private void HandleOnError(Exception e) {
			foreach (var o in GetCopyOfObservers()) {
				o.OnError(e);
			}
		}

		private void HandleOnNext(T value) {
			foreach (var o in GetCopyOfObservers()) {
				o.OnNext(value);
			}
		}
	}
}
