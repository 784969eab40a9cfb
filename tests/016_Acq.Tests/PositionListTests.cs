/*
 * Tests the managed IPositionList wrapper over a native position list. xUnit creates a new class
 * instance for each test, so every test gets a fresh native list. Changes are made on the native
 * side through Host, and the tests check what the wrapper's observables push back: stage objects,
 * selection, the edit lock and circle diameters. As the recorded sequences show, subscribing
 * pushes the current value first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galsafen.Acquisition;
using Xunit;

namespace Acq.Tests
{
    public class PositionListTests
    {
        /// <summary>
        /// Field initializers run before the constructor, so the native list exists when the
        /// wrapper is created.
        /// </summary>
        private readonly IntPtr _native = Host.Create(Host.PositionList);
        private readonly IPositionList _list;

        public PositionListTests()
        {
            _list = PositionList.typemap__Wrap(_native);
        }

        [Fact]
        public void ObserversReceiveStageObjectsSelectionAndEditionLock()
        {
            var objects = new Recorder<IReadOnlyList<IStageObject>>();
            var selection = new Recorder<IReadOnlyList<int>>();
            var locked = new Recorder<bool>();
            _list.StageObjects.Subscribe(objects);
            _list.Selection.Subscribe(selection);
            _list.EditionDisabled.Subscribe(locked);

            // Add returns the id the engine gives the new object.
            int id = Host.Add(_native, (int)StageObjectType.SinglePosition);
            Host.Select(_native, new[] { id }, 1);
            Host.SetEditionDisabled(_native, 1);

            Assert.Equal(new[] { id }, objects.Last.Select(o => o.ID));
            Assert.Equal(new[] { id }, selection.Last);
            // false is pushed on subscription and true after the lock.
            Assert.Equal(new[] { false, true }, locked.Values);
        }

        [Fact]
        public void StageObjectsKeepTheirIdsAndWrappers()
        {
            var objects = new Recorder<IReadOnlyList<IStageObject>>();
            _list.StageObjects.Subscribe(objects);
            int first = Host.Add(_native, (int)StageObjectType.SinglePosition);
            int second = Host.Add(_native, (int)StageObjectType.Polygon);

            Assert.Equal(new[] { first, second }, objects.Last.Select(o => o.ID));
            Assert.NotEqual(first, second);
            Assert.IsAssignableFrom<IPolyMIA>(objects.Last[1]);
            // Values[1] is the list after the first add, since Values[0] is the empty list pushed
            // on subscription. The same wrapper instance must be reused for the first object after
            // the second add.
            Assert.Same(objects.Values[1][0], objects.Last[0]);
        }

        [Fact]
        public void ConvertingAnObjectAndSettingMustAcquireReachTheEngine()
        {
            var objects = new Recorder<IReadOnlyList<IStageObject>>();
            _list.StageObjects.Subscribe(objects);
            int id = Host.Add(_native, (int)StageObjectType.SinglePosition);

            // The conversion task must already be complete when it returns.
            Assert.True(_list.ConvertObjectTo(id, StageObjectType.Circle).IsCompleted);
            _list.SetMustAcquire(new[] { id }, false);

            // The list still holds one object, now a circle with the same id.
            var circle = Assert.IsAssignableFrom<ICircleMIA>(objects.Last.Single());
            Assert.Equal(id, circle.ID);
            Assert.Equal(0, Host.MustAcquire(_native, id));
        }

        [Fact]
        public void ConvertingFaultsForAnUnknownIdAndWhileEditionIsDisabled()
        {
            int id = Host.Add(_native, (int)StageObjectType.SinglePosition);

            // id + 1 is unknown because this list holds only the one added object.
            Assert.IsType<ArgumentException>(_list.ConvertObjectTo(id + 1, StageObjectType.Rectangle).Exception.InnerException);
            Host.SetEditionDisabled(_native, 1);
            Assert.IsType<InvalidOperationException>(_list.ConvertObjectTo(id, StageObjectType.Rectangle).Exception.InnerException);
        }

        [Fact]
        public void UnsubscribingTheLastObserverStopsItsCallbacks()
        {
            var first = new Recorder<bool>();
            var second = new Recorder<bool>();
            IDisposable a = _list.EditionDisabled.Subscribe(first);
            IDisposable b = _list.EditionDisabled.Subscribe(second);

            // After a is disposed only b gets the lock. After b, the last observer, is disposed,
            // the unlock reaches neither.
            a.Dispose();
            Host.SetEditionDisabled(_native, 1);
            b.Dispose();
            Host.SetEditionDisabled(_native, 0);

            Assert.Equal(new[] { false }, first.Values);
            Assert.Equal(new[] { false, true }, second.Values);
        }

        [Fact]
        public void CircleDiameterReachesItsObservers()
        {
            var objects = new Recorder<IReadOnlyList<IStageObject>>();
            _list.StageObjects.Subscribe(objects);
            int id = Host.Add(_native, (int)StageObjectType.Circle);
            var diameters = new Recorder<double>();
            ((ICircleMIA)objects.Last.Single()).Diameter.Subscribe(diameters);

            Host.SetDiameter(_native, id, 2.5);

            // 0.0 is the diameter pushed on subscription, before the native change.
            Assert.Equal(new[] { 0.0, 2.5 }, diameters.Values);
        }
    }
}
