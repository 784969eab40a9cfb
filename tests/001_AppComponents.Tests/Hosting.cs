/*
 * Shared test scaffolding: Hosting builds the example host on a new temp folder with a
 * StringWriter log and joins its components to a fresh SimpleInjector container, and Rec records
 * what an observable sends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AppComponents.Util;
using SimpleInjector;

namespace AppComponents.Tests
{
    /// <summary>The example's host with its components handed to Register, in a fresh status folder.</summary>
    internal sealed class Hosting
    {
        public Hosting(Action<AppHostComponents> beforeRegister = null)
        {
            Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Host = new AppHostComponents(Folder, Log);
            // The callback runs before Register, so the container gets whatever host components
            // the callback has changed.
            beforeRegister?.Invoke(Host);
            ModelRegistrator.Register(Container, Host.Components);
        }

        public string Folder { get; }
        public StringWriter Log { get; } = new StringWriter();
        public AppHostComponents Host { get; }
        public Container Container { get; } = new Container();
    }

    /// <summary>Keeps what an observable sends.</summary>
    internal sealed class Rec<T> : IObserver<T>
    {
        public Rec(IObservable<T> source) => source.Subscribe(this);

        public List<T> Values { get; } = new List<T>();
        /// <summary>
        /// Reading Last on an empty list throws, so a test that reads it relies on at least one
        /// value having arrived.
        /// </summary>
        public T Last => Values[Values.Count - 1];
        public Exception Error { get; private set; }

        public void OnNext(T value) => Values.Add(value);
        public void OnError(Exception error) => Error = error;
        public void OnCompleted() { }
    }

    internal static class Rec
    {
        public static Rec<T> Of<T>(IObservable<T> source) => new Rec<T>(source);
    }
}
