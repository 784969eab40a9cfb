/*
 * Collects every value an observable delivers, in order, and keeps the last error; completion is
 * ignored.
 */
using System;
using System.Collections.Generic;

namespace Galsafen.Bridge.Tests
{
    /// <summary>Keeps what an observable delivers.</summary>
    public sealed class Recorder<T> : IObserver<T>
    {
        public List<T> Values { get; } = new List<T>();
        public Exception Error { get; private set; }

        public void OnNext(T value) => Values.Add(value);
        public void OnError(Exception error) => Error = error;
        public void OnCompleted() { }
    }
}
