/*
 * Extension that wraps any observable in a WeakObservable using fluent syntax.
 */
using System;

namespace AppComponents.Util
{
    public static class ObserveWeaklyExtension
    {
        public static IObservable<T> ObserveWeakly<T>(this IObservable<T> observable)
        {
            return new WeakObservable<T>(observable);
        }
    }
}
