/*
 * Checks that disposing a subscription made through ObserveWeakly detaches it from the source
 * without calling OnCompleted.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Subjects;
using AppComponents.Util;
using Xunit;

namespace AppComponents.Tests
{
    public class UtilTests
    {
        [Fact]
        public void DisposingAWeakSubscriptionUnsubscribesWithoutCompleting()
        {
            var source = new Subject<int>();
            var values = new List<int>();
            var completed = false;
            var observer = Observer.Create<int>(values.Add, () => completed = true);

            var subscription = source.ObserveWeakly().Subscribe(observer);
            source.OnNext(1);
            subscription.Dispose();
            source.OnNext(2);

            Assert.Equal(new[] { 1 }, values);
            Assert.False(completed);
            Assert.False(source.HasObservers);
            // Keeps the observer reachable until here, so a collection cannot drop the weak link
            // and make the checks pass for another reason.
            GC.KeepAlive(observer);
        }
    }
}
